// A row of the tournament ranking window: points are the first score, kills and deaths the
// second and third.
public class RankEntry
{
    public RankEntry(RankDescription description)
    {
        Index = (ushort)description.position;
        Rank = description.rank;
        PlayerId = description.playerId;
        PlayerName = description.name;
        Faction = description.faction;
        Points = (long)description.score1;
        Kills = (long)description.score2;
        Deaths = (long)description.score3;
    }

    public ushort Index { get; private set; }

    public uint Rank { get; private set; }

    public uint PlayerId { get; private set; }

    public string PlayerName { get; private set; }

    public Faction Faction { get; private set; }

    public long Points { get; private set; }

    public long Kills { get; private set; }

    public long Deaths { get; private set; }
}
