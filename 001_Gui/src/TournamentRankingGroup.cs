// Sent and read as a ushort.
public enum TournamentRankingGroup : ushort
{
    Total = 0,
    Faction = 1,
}
