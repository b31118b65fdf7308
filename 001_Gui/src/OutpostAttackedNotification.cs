/// <summary>
/// Builds an outpost-attack message from the outpost's faction, sector card and damageType. It
/// colours the message by whether that faction is the player's own and posts it to the combat log
/// as good or bad news.
/// </summary>
public class OutpostAttackedNotification : OnScreenNotification
{
    readonly NotificationCategory category;
    readonly string message;

    public OutpostAttackedNotification(Faction faction, GUICard sectorCard, byte damageType)
    {
        // An outpost of another faction under attack counts as Positive, and the player's own as
        // Negative.
        category = faction != Game.Me.Faction ? NotificationCategory.Positive : NotificationCategory.Negative;

        // Only codes 2 to 4 pick a key, each with a Cylon or Colonial variant. Other codes leave
        // message null, so Show is false.
        switch(damageType)
        {
            case 2:
                message = Gui.BsgoLocalization.Get(faction == Faction.Cylon ? "%$bgo.notif.outpost_attacked_cylon%" : "%$bgo.notif.outpost_attacked_colonial%", sectorCard.Name);
                break;
        
            case 3:
                message = Gui.BsgoLocalization.Get(faction == Faction.Cylon ? "%$bgo.notif.outpost_attacked_1_cylon%" : "%$bgo.notif.outpost_attacked_1_colonial%", sectorCard.Name);
                break;

            case 4:
                message = Gui.BsgoLocalization.Get(faction == Faction.Cylon ? "%$bgo.notif.outpost_attacked_2_cylon%" : "%$bgo.notif.outpost_attacked_2_colonial%", sectorCard.Name);
                break;
        }

        // Positive goes to CombatLogNice and Negative to CombatLogOuch.
        FacadeFactory.GetInstance().SendMessage(category == NotificationCategory.Positive ? Message.CombatLogNice : Message.CombatLogOuch, message);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.OutpostAttacked; }
    }

    public override NotificationCategory Category
    {
        get { return category; }
    }

    public override string TextMessage
    {
        get { return message; }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowOutpostMessages && !string.IsNullOrEmpty(message); }
    }
}
