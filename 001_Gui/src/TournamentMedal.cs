/// <summary>
/// A tournament medal, stored in one byte; NONE means no medal.
/// </summary>
public enum TournamentMedal : byte
{
    NONE = 0,
    GoldMedal = 1,
    SilverMedal = 2,
}
