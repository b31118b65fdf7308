// Names of the features a zone card may run (ZoneCard.HasPlugin), as the card lists them.
public static class ZonePlugin
{
    public const string ScoreBoard = "scoreboard";
    public const string FfaScoring = "ffa_scoring";
}
