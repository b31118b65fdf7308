using UnityEngine;

/// <summary>
/// Allows to let activate components according to LOD level in which they have to be displayed
/// </summary>
public class SingleLODListener : LODListener
{
    public float Limit;

    protected override void Awake()
    {
        // A single limit gives two levels, and level 0 is the closest view.
        this.levelLimits = new float[] {this.Limit};
        base.Awake();
    }

    protected override void OnLevelChanged()
    {
        // OnSwitched receives true only while the object is at the closest level.
        this.OnSwitched(this.Level == 0);
    }

    protected virtual void OnSwitched(bool value)
    {

    }
}
