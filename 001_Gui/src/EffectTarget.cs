using System;
using UnityEngine;

/// <summary>
/// Class that acts as a configuration for an effect. Defines the target game objects an effect.
/// </summary>

[Serializable]
public class EffectTarget
{
    /// <summary>
    /// Empty by default; links a target to an event type and an effect name.
    /// </summary>
    public String eventType;

    public String effectName;

    public GameObject target;

    public EffectTarget()
    {
        eventType = String.Empty;
        effectName = String.Empty;
        target = null;
    }
    
}
