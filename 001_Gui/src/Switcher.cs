/*
 * Enables or disables a chosen set of components together as the single LOD level changes, turning
 * them on at level zero. Reset fills that set from the components on the same object.
 */
using UnityEngine;

public class Switcher : SingleLODListener
{
    public Component[] Components;

    protected override void OnSwitched(bool value)
    {
        foreach (var component in this.Components)
        {
            // Only Behaviours and Renderers have an enabled flag that is toggled here; other
            // component types in the array are ignored.
            if (component is Behaviour)
            {
                (component as Behaviour).enabled = value;
            }
            else if (component is Renderer)
            {
                (component as Renderer).enabled = value;
            }
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor; it collects every other Behaviour or Renderer on this
    /// object, leaving the Switcher itself out so it never disables itself.
    /// </summary>
    private void Reset()
    {
        var attachedComponents = this.GetComponents<Component>();
        var attachedComponentsList = new System.Collections.Generic.List<Component>();
        foreach (var component in attachedComponents)
        {
            if (component != this)
            {
                if (component is Behaviour)
                {
                    attachedComponentsList.Add(component);
                }
                else if (component is Renderer)
                {
                    attachedComponentsList.Add(component);
                }
            }
        }
        Components = attachedComponentsList.ToArray();
    }
}
