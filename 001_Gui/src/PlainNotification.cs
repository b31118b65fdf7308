/// <summary>
/// Shows a caller-supplied string, passed through the localizer when read, in the given category.
/// The category defaults to Neutral, and no visibility switch applies.
/// </summary>
public class PlainNotification : OnScreenNotification
{
    readonly string message;
    readonly NotificationCategory category;

    public PlainNotification(string message, NotificationCategory category = NotificationCategory.Neutral)
    {
        this.message = message;
        this.category = category;
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Plain; }
    }

    public override NotificationCategory Category
    {
        get { return category; }
    }

    public override string TextMessage
    {
        get { return Gui.BsgoLocalization.Get(message); }
    }

    public override bool Show
    {
        get { return true; }
    }
}
