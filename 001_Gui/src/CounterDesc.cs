// The value of one of the player's counters (kills, missions done, ...), named by its card.
public class CounterDesc : IProtocolRead
{
    public uint GUID { get; private set; }

    public int Value { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        GUID = r.ReadGUID();
        Value = r.ReadInt32();
    }
}
