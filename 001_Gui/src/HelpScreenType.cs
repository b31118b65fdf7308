/// <summary>
/// The help screens the message box manager can show.
/// </summary>
public enum HelpScreenType
{
    First,
    DradisContact,
}
