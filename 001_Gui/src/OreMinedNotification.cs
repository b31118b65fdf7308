/*
 * Reports ore gained as count and item name in a Neutral message. Its visibility shares the
 * ShowMiningShipMessages switch with the mining-ship warnings.
 */
using System;

public class OreMinedNotification : OnScreenNotification
{
    readonly ItemCountable resource;

    public OreMinedNotification(ItemCountable resource)
    {
        this.resource = resource;
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.OreMined; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        // The resource is read each time the text is requested, not at construction.
        get { return Gui.BsgoLocalization.Get("%$bgo.notif.ore_mined%", resource.Count, resource.ItemGUICard.Name); }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowMiningShipMessages; }
    }
}
