/*
 * A Revolving that takes over from one on its children. Until one is found, each Update disables
 * and destroys the first other Revolving among the children and copies its SpaceObject. It then
 * rotates through base.Rotate.
 */
using UnityEngine;

public class RevolvingOverrider : Revolving
{
    private bool childRevolvingDestroyed;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        if (!this.childRevolvingDestroyed && 0 < this.transform.childCount)
        {
            if (TryChildRevolvingRemoval())
            {
                this.childRevolvingDestroyed = true;
            }
        }

        base.Rotate();
    }

    private bool TryChildRevolvingRemoval()
    {
        // GetComponentsInChildren also returns this object's own component, which is why this
        // component is skipped.
        Revolving[] revolvingComponents = this.GetComponentsInChildren<Revolving>();
        foreach (Revolving revolving in revolvingComponents)
        {
            if (revolving != this)
            {
                revolving.enabled = false;
                this.SpaceObject = revolving.SpaceObject;
                GameObject.Destroy(revolving);
                return true;
            }
        }
        return false;
    }
}
