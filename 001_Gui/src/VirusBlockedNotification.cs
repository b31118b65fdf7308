/*
 * Neutral notification that a virus was blocked. Its text is localized again on each read, and
 * whether it shows follows the inherited ShowAugmentMessages value.
 */
using Gui;

public class VirusBlockedNotification : OnScreenNotification 
{
    public VirusBlockedNotification()
    {
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.VirusBlocked; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return BsgoLocalization.Get("%$bgo.game_protocol.virus_blocked%"); }
    }

    public override bool Show
    {
        get { return ShowAugmentMessages; }
    }
}
