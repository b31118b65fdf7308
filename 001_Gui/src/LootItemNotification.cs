/*
 * Builds an always-shown Positive loot message for a picked-up item, resolved when the text is
 * read.
 */
using System;

public class LootItemNotification : OnScreenNotification
{
    readonly ShipItem item;

    public LootItemNotification(ShipItem item)
    {
        this.item = item;
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Loot; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Positive; }
    }

    public override string TextMessage
    {
        get
        {
            string message;

            // Countable items use the multiple-item key with count and name, so a stack of 3
            // passes 3 plus the name. Any other item uses the single-item key with only its name.
            if(item is ItemCountable)
            {
                var itemCountable = (ItemCountable)item;
                message = Gui.BsgoLocalization.Get("bgo.loot_message.item.multiple", itemCountable.Count, itemCountable.ItemGUICard.Name);
            }
            else
            {
                message = Gui.BsgoLocalization.Get("bgo.loot_message.item.single", item.ItemGUICard.Name);
            }

            return message;
        }
    }

    public override bool Show
    {
        get { return true; }
    }
}
