/// <summary>
/// Reports a change in a sector's fortification level. It builds the localization key from the
/// direction and the faction, and colours the message by whether the change helps the player's
/// side. The message is posted to the combat log and shown under ShowOutpostMessages.
/// </summary>
public class SectorFortificationLevelNotification : OnScreenNotification
{
    readonly string message;
    readonly NotificationCategory category;

    public SectorFortificationLevelNotification(Faction faction, GUICard sectorCard, byte level, SectorFortificationChangeType changeType)
    {
        bool allied = faction == Game.Me.Faction;
        bool increased = changeType == SectorFortificationChangeType.Increment;

        // Good news is an allied increase or an enemy decrease. The player's faction losing a
        // level, for example, is Negative.
        category = (allied && increased) || (!allied && !increased) ? NotificationCategory.Positive : NotificationCategory.Negative;

        string changeTypeString = increased ? "increased" : "decreased";
        string teamString;

        // The player's own faction always uses the ownfaction variant, whatever that faction is.
        if(allied)
        {
            teamString = "ownfaction"; 
        }
        else
        {
            if(faction == Faction.Cylon)
            {
                teamString = "cylon";
            }
            else
            {
                teamString = "colonial";
            }
        }

        // For example, an enemy Cylon increase builds the key from "increased" and "cylon", with
        // the sector name and the level as its arguments.
        message = Gui.BsgoLocalization.Get("%$bgo.notif.sector_fortification_" + changeTypeString + "_" + teamString + "%", sectorCard.Name, level);
        FacadeFactory.GetInstance().SendMessage(category == NotificationCategory.Positive ? Message.CombatLogNice : Message.CombatLogOuch, message);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.SectorFortificationLevel; }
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
        get { return OnScreenNotification.ShowOutpostMessages; }
    }
}
