// One row of a leaderboard as the server sends it; the player's own row is filled from the
// player's data.
public class RankDescription : IProtocolRead
{
    public uint rank;
    public uint position;
    public double score1;
    public double score2;
    public double score3;
    public uint playerId;
    public string name;
    public Faction faction;

    // Wire order: rank, position and the three scores as in the player's own reply, then the
    // player's id, name and faction.
    public void Read(BgoProtocolReader r)
    {
        rank = r.ReadUInt32();
        position = r.ReadUInt32();
        score1 = r.ReadDouble();
        score2 = r.ReadDouble();
        score3 = r.ReadDouble();
        playerId = r.ReadUInt32();
        name = r.ReadString();
        faction = (Faction)r.ReadByte();
    }
}
