/// <summary>
/// Picks a localized warning for an attacked mining ship from ownership and damageType, and keeps
/// it in message. Only the owner's case also writes a fixed line to the combat log. Show needs both
/// ShowMiningShipMessages and a non-empty message.
/// </summary>
public class MiningShipUnderAttackNotification : OnScreenNotification
{
    readonly string message;

    public MiningShipUnderAttackNotification(GUICard sectorCard, byte damageType, bool isYours)
    {
        // Starting from empty means an unmatched code leaves nothing to show, and Show returns
        // false.
        message = string.Empty;
        
        if(isYours)
        {
            // For the player's own ship, only codes 2, 3 and 4 pick a text. Code 1, for example,
            // leaves message empty but still writes the simple attack line to the combat log
            // below.
            switch(damageType)
            {
                case 2:
                    message = Gui.BsgoLocalization.Get("%$bgo.notif.mining_attack%", sectorCard.Name);
                    break;
                    
                case 3:
                    message = Gui.BsgoLocalization.Get("%$bgo.notif.mining_damage%", sectorCard.Name);
                    break;
                    
                case 4:
                    message = Gui.BsgoLocalization.Get("%$bgo.notif.mining_driven_off%", sectorCard.Name);
                    break;
            }
            
            FacadeFactory.GetInstance().SendMessage(Message.CombatLogOuch, Gui.BsgoLocalization.Get("%$bgo.notif.mining_attack_simple%"));
        }
        else
        {
            // For another player's ship, every code except 4 uses the generic attack key, and 4
            // uses the destroyed key.
            switch(damageType)
            {
                default:
                    message = Gui.BsgoLocalization.Get("%$bgo.notif.mining_attack_1%", sectorCard.Name);
                    break;
                    
                case 4:
                    message = Gui.BsgoLocalization.Get("%$bgo.notif.mining_destroyed%", sectorCard.Name);
                    break;
            }
        }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.MiningShipUnderAttack; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Negative; }
    }

    public override string TextMessage
    {
        get { return message; }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowMiningShipMessages && !string.IsNullOrEmpty(message); }
    }
}
