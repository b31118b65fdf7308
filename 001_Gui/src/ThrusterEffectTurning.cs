using UnityEngine;

// The ship turns: thrusters pointing along the way their mount moves fire.
public class ThrusterEffectTurning : ThrusterEffect
{
    public ThrusterEffectTurning(Quaternion shipRotationDelta)
    {
        ShipRotationDelta = shipRotationDelta;
    }

    public Quaternion ShipRotationDelta { get; private set; }
}
