// Features a zone card may switch on (ZoneCard.HasPlugin).
public enum ZonePlugin
{
    ScoreBoard,
    FfaScoring
}
