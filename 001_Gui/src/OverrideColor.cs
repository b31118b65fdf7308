/*
 * At Start, sets "_Color" to MainColor on this object's renderer, or on every child renderer when
 * IncludeChildren is set. Reading Renderer.material gives each renderer its own material copy.
 */
using UnityEngine;

public class OverrideColor : MonoBehaviour
{
    public Color MainColor;
    public bool IncludeChildren;

    private void Start()
    {
        Renderer[] rendererArr = this.IncludeChildren ? this.GetComponentsInChildren<Renderer>() : new Renderer[] { this.GetComponent<Renderer>() };
        foreach (Renderer rend in rendererArr)
        {
            Material mat = rend.material;
            if (null != mat)
            {
                mat.SetColor("_Color", MainColor);
            }
        }
    }
}
