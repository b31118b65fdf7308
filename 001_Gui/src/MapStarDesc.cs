using UnityEngine;

// A sector's star on the galaxy map card.
public class MapStarDesc : IProtocolRead
{
    public uint Id { get; private set; }
    public Vector2 Position { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        Id = r.ReadUInt32();
        Position = new Vector2(r.ReadSingle(), r.ReadSingle());
    }
}
