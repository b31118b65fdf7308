// A jump target transponder a player has placed: whose it is and which space object carries it.
public class JumpTargetTransponderDesc : IProtocolRead
{
    public uint PlayerId { get; private set; }

    public uint SpaceId { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        PlayerId = r.ReadUInt32();
        SpaceId = r.ReadUInt32();
    }
}
