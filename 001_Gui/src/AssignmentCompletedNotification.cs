/// <summary>
/// An on-screen notification for a finished assignment. Building it already writes the localized
/// title with the mission name to the combat log. Whether it appears on screen depends on the
/// ShowAssignmentMessages setting.
/// </summary>
public class AssignmentCompletedNotification : OnScreenNotification
{
    readonly string message;

    public AssignmentCompletedNotification(Mission mission)
    {
        message = Gui.BsgoLocalization.Get("%$bgo.etc.assignment_completed_title%", mission.Name);
        FacadeFactory.GetInstance().SendMessage(Message.CombatLogNice, message);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.AssigmentCompleted; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Positive; }
    }

    public override string TextMessage
    {
        get { return message; }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowAssignmentMessages; }
    }
}
