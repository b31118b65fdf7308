/*
 * Copies the inspector's LevelLimits into the base levelLimits field before base Awake runs.
 */
using UnityEngine;

public class MultiLODListener : LODListener
{
    /// <summary>
    /// Lod thresholds
    /// </summary>
    public float[] LevelLimits;

    protected override void Awake()
    {
        this.levelLimits = LevelLimits;

        base.Awake();
    }

    protected virtual void Reset()
    {
        this.levelLimits = new float[1];
    }
}
