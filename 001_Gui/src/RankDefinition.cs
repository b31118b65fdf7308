// A wing rank: the name the wing gave it and the mask of operations it may perform (bit n-1 for
// operation n).
public class RankDefinition : IProtocolRead
{
    public GuildRole Id { get; private set; }

    public string Name { get; set; }

    public ulong Permissions { get; set; }

    public void Read(BgoProtocolReader r)
    {
        Id = (GuildRole)r.ReadByte();
        Name = r.ReadString();
        Permissions = r.ReadUInt64();
    }
}
