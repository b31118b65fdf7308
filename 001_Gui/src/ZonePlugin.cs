// Features a zone card may switch on (ZoneCard.HasPlugin); sent as a byte.
public enum ZonePlugin : byte
{
    ScoreBoard,
    FfaScoring
}
