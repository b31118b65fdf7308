// Jump beacon attack, worded like the outpost one: damage types 2, 3 and 4 are attacked, damaged
// and destroyed; any other leaves the message empty and Show false.
public class BeaconAttackedNotification : OnScreenNotification
{
    readonly NotificationCategory category;
    readonly string message = string.Empty;

    public BeaconAttackedNotification(Faction faction, GUICard sectorCard, byte damageType)
    {
        category = faction != Game.Me.Faction ? NotificationCategory.Positive : NotificationCategory.Negative;
        if (damageType >= 2 && damageType <= 4)
        {
            // Keys as for outposts: beacon_attacked_cylon, beacon_attacked_1_cylon, beacon_attacked_2_cylon.
            string stage = damageType == 2 ? string.Empty : "_" + (damageType - 2);
            message = Gui.BsgoLocalization.Get("%$bgo.notif.beacon_attacked" + stage + (faction == Faction.Cylon ? "_cylon%" : "_colonial%"), sectorCard.Name);
            FacadeFactory.GetInstance().SendMessage(category == NotificationCategory.Positive ? Message.CombatLogNice : Message.CombatLogOuch, message);
        }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.BeaconAttacked; }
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
