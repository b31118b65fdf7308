/// <summary>
/// Announces heavy fighting in a sector named by the given card. The constructor posts the text to
/// the combat log, and on-screen display follows ShowHeavyFightingMessages.
/// </summary>
public class HeavyFightNotification : OnScreenNotification
{
    readonly GUICard sectorCard;

    public HeavyFightNotification(GUICard sectorCard)
    {
        this.sectorCard = sectorCard;

        // Runs after the card is stored, because TextMessage reads its Name.
        FacadeFactory.GetInstance().SendMessage(Message.CombatLogOk, TextMessage);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.HeavyFight; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return Gui.BsgoLocalization.Get("%$bgo.notif.heavy_fight%", sectorCard.Name); }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowHeavyFightingMessages; }
    }
}
