/// <summary>
/// Shows an always-visible Negative message from the short-circuit key, with TargetName filled in
/// each time the text is read.
/// </summary>
public class ShortCircuitNotification : OnScreenNotification
{
    public ShortCircuitNotification(string targetName)
    {
        TargetName = targetName;
    }

    public string TargetName { get; private set; }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.ShortCircuit; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Negative; }
    }

    public override string TextMessage
    {
        get { return Gui.BsgoLocalization.Get("bgo.game_protocol.short_circuit_failed", TargetName); }
    }

    public override bool Show
    {
        get { return true; }
    }
}
