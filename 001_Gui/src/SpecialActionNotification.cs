/*
 * Turns a SpecialAction value into a Special-category message whose key is the enum name in lower
 * case. A member named Foo reads "bgo.special_action.foo". StaticNotificationView sends these to
 * its separate special label.
 */
using System;

public class SpecialActionNotification : OnScreenNotification
{
    public SpecialActionNotification(SpecialAction action)
    {
        Action = action;
    }

    public SpecialAction Action { get; private set; }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.SpecialAction; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Special; }
    }

    public override string TextMessage
    {
        get
        {
            string textId = "bgo.special_action." + Action.ToString().ToLowerInvariant();
            return Gui.BsgoLocalization.Get(textId);
        }
    }

    public override bool Show
    {
        get { return true; }
    }
}
