/// <summary>
/// An on-screen level-up notice that is always in the positive category. It is shown only while
/// experience messages are enabled.
/// </summary>
public class LevelUpNotification : OnScreenNotification
{
    private readonly string rank;

    public LevelUpNotification(string rank)
    {
        this.rank = rank;
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.LevelUp; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Positive; }
    }

    public override string TextMessage
    {
        // The rank passed to the constructor fills the localized level-up template.
        get { return Gui.BsgoLocalization.Get("%$bgo.notif.level_up%", rank); }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowExperienceMessages; }
    }
}
