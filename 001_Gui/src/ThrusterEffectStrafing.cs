using UnityEngine;

// The ship slides sideways: thrusters pointing along the slide fire.
public class ThrusterEffectStrafing : ThrusterEffect
{
    public ThrusterEffectStrafing(Vector3 thrusterDirectionLocal)
    {
        ThrusterDirectionLocal = thrusterDirectionLocal;
    }

    public Vector3 ThrusterDirectionLocal { get; private set; }
}
