/// <summary>
/// Writes a duty's counter progress to the combat log when it is built. Show is always false, so
/// the on-screen views discard it.
/// </summary>
public class DutyUpdatedNotification : OnScreenNotification
{
    readonly Duty duty;

    public DutyUpdatedNotification(Duty duty)
    {
        this.duty = duty;

        // duty is assigned first because TextMessage reads it. For example, a counter X with
        // values 3 and 5 logs "X: 3/5".
        FacadeFactory.GetInstance().SendMessage(Message.CombatLogOk, TextMessage);
    }

    public Duty Duty
    {
        get { return duty; }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.DutyUpdated; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return string.Format("{0}: {1}/{2}", duty.Card.Counter, duty.CounterValue, duty.NextCounterValue); }
    }

    public override bool Show
    {
        get { return false; }
    }
}
