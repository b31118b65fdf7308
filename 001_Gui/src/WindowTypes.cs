/// <summary>
/// Names three windows: options, WoF and tournament ranking.
/// </summary>
public enum WindowTypes
{
    OptionsWindow,
    WoFWindow,
    TournamentRanking
}
