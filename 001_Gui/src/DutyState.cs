/// <summary>
/// The state of a duty: available, active or being researched.
/// </summary>
public enum DutyState
{
    Available,
    Active,
    Researching,
}
