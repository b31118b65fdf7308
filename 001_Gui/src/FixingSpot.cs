using UnityEngine;

// A point on a ship model that weapons, modules or firing arcs are fixed to.
public class FixingSpot : Spot
{
    public FixingSpot(SpotDesc spotDesc, GameObject gameObject) : base(spotDesc, gameObject)
    {
    }
}
