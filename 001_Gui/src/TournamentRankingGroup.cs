/// <summary>
/// Sent and read as a ushort.
/// </summary>
public enum TournamentRankingGroup : ushort
{
    Total = 0,
    Faction = 1,
}
