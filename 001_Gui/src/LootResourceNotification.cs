/*
 * Reports a looted resource stack. The on-screen text gives count and name. The combat-log text,
 * sent once from the constructor, adds each loot bonus with its localized name and amount.
 */
using System;
using System.Collections.Generic;

public class LootResourceNotification : OnScreenNotification
{
    readonly ItemCountable countable;
    readonly Dictionary<LootBonusType, float> bonusAmounts;

    public LootResourceNotification(ItemCountable countable, Dictionary<LootBonusType, float> bonusAmounts)
    {
        this.countable = countable;
        this.bonusAmounts = bonusAmounts;

        // Both fields are set before this call because CombatLogMessage reads them.
        FacadeFactory.GetInstance().SendMessage(Message.CombatLogOk, CombatLogMessage);
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Loot; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return Gui.BsgoLocalization.Get("bgo.loot_message.resource", countable.Count, countable.ItemGUICard.Name); }
    }

    string CombatLogMessage
    {
        get
        {
            var combatLogMessage = TextMessage;
            // A null bonus map sends the plain text. An empty map still appends " ()".
            if(bonusAmounts == null)
            {
                return combatLogMessage;
            }

            combatLogMessage += " (";
            var commaSeparator = string.Empty;

            foreach(var bonus in bonusAmounts)
            {
                // The bonus name key is the enum name in lower case. Entries valued 5 and 2.5 give
                // "text (A: +5, B: +2.5)" in the dictionary's enumeration order, and the separator
                // stays empty only before the first entry.
                var bonusNameText = Gui.BsgoLocalization.Get("bgo.loot_bonus." + bonus.Key.ToString().ToLowerInvariant());
                combatLogMessage += commaSeparator + bonusNameText + ": +" + bonus.Value;
                commaSeparator = ", ";
            }
            
            combatLogMessage += ")";
            return combatLogMessage;
        }
    }

    public override bool Show
    {
        get { return true; }
    }
}
