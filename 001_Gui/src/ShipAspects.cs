using System.Collections.Generic;

// The special traits a ship has at the moment (dogfight rules, stealth, stats scrambler, ...).
public class ShipAspects : IProtocolRead
{
    private readonly HashSet<ShipAspect> aspects = new HashSet<ShipAspect>();

    public bool ContainsAspect(ShipAspect aspect)
    {
        return aspects.Contains(aspect);
    }

    public void Read(BgoProtocolReader r)
    {
        aspects.Clear();
        int count = r.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            aspects.Add((ShipAspect)r.ReadByte());
        }
    }
}
