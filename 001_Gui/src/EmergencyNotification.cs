/*
 * Reports a timed server notice. The constructor stores the time and posts the localized text to
 * chat, and TextMessage formats the time cut to one decimal place. The notice is always shown.
 */
using UnityEngine;

public class EmergencyNotification : OnScreenNotification
{
    readonly float time;

    public EmergencyNotification(string message, float time)
    {
        this.time = time;

        // The time must already be stored, because TextMessage is built from it here.
        FacadeFactory.GetInstance().SendMessage(Message.ChatSystemPositive, TextMessage);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Emergency; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.System; }
    }

    public override string TextMessage
    {
        get
        {
            // Floors to tenths, so 4.87 gives floor(48.7)/10 = 4.8.
            float displayTime = Mathf.Floor(time*10)/10f;
            return Gui.BsgoLocalization.Get("%$bgo.notif.server_shutdown%", displayTime);
        }
    }

    public override bool Show
    {
        get { return true; }
    }
}
