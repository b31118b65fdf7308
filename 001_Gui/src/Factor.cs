// A timed modifier on the player (e.g. an experience boost): its value and the server time it
// ends at.
public class Factor : IServerItem, IProtocolRead
{
    public ushort ServerID { get; private set; }

    public float Value;

    public uint EndTime;

    public void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt16();
        Value = r.ReadSingle();
        EndTime = r.ReadUInt32();
    }
}
