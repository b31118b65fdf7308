/// <summary>
/// Arena queue states, implicitly numbered 0 to 3, with None as zero.
/// </summary>
public enum ArenaState
{
    None,
    Waiting,
    Invited,
    WaitingForOpponent
}
