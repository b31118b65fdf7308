/// <summary>
/// Turns a ship buff into an on-screen notification. It picks a localization key and a Positive or
/// Negative category from the buff's action type, and TextMessage resolves the key each time it is
/// read.
/// </summary>
public class BuffNotification : OnScreenNotification
{
    readonly string message;
    readonly NotificationCategory category;

    public BuffNotification(ShipBuff buff)
    {
        // Any action type other than these three leaves message null, so Show is false and the
        // views drop the notification.
        switch (buff.Ability.BuffActionType)
        {
            case AbilityActionType.DevBuff:
                message = "Developer-only buff active";
                category = NotificationCategory.Positive;
                break;

            case AbilityActionType.Buff:
                message = "%$bgo.game_protocol.add_buf%";
                category = NotificationCategory.Positive;
                break;

            case AbilityActionType.Debuff:
                message = "%$bgo.game_protocol.remove_buf%";
                category = NotificationCategory.Negative;
                break;
        }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Buff; }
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
        // Showing needs both the global augment switch and a message chosen by the constructor.
        get { return OnScreenNotification.ShowAugmentMessages && !string.IsNullOrEmpty(message); }
    }
}
