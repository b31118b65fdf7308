// Sent and read as a ushort.
public enum TournamentRankingType : ushort
{
    Points = 0,
    Kills = 1,
}
