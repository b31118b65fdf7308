// The help screens the message box manager can show.
public enum HelpScreenType
{
    First,
    DradisContact,
}
