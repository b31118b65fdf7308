/// <summary>
/// Sent and read as a ushort.
/// </summary>
public enum TournamentRankingType : ushort
{
    Points = 0,
    Kills = 1,
}
