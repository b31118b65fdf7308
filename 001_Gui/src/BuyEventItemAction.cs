/*
 * Buys an event shop item for the player. When the hangar lacks the resources the price needs for
 * the requested amount, it first checks that the player's cubits cover the item's cubit price. It
 * then moves each missing resource from the EventShop into the hold. Finally it moves the item
 * itself and asks the EventShop to refresh its items.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;

public class BuyEventItemAction : Action<Message>
{
    public override void Execute(IMessage<Message> message)
    {
        var shopDataProvider = (ShopDataProvider)OwnerFacade.FetchDataProvider("ShopDataProvider");
        EventShop eventShop = shopDataProvider.EventShop;

        var requestedItem = (ItemAmountTupel)message.Data;
        ShipItem shipItem = requestedItem.Item;

        if (!shipItem.ShopItemCard.BuyPrice.IsEnoughInHangar(requestedItem.Amount))
        {
            uint enoughCubitsToBuy = shipItem.ShopItemCard.BuyPrice.GetBuyForCubitsPrice();
            uint cubits = Game.Me.Hold.Cubits;

            if (enoughCubitsToBuy > cubits)
            {
                // If the cubits fall short, nothing is moved and no refresh is requested.
                return;
            }

            foreach (KeyValuePair<ShipConsumableCard, uint> missingResource in shipItem.ShopItemCard.BuyPrice.GetMissingResourcesAmount(1))
            {
                ShipItem resource = eventShop.GetByGUID(missingResource.Key.CardGUID);

                // A missing resource that the EventShop does not sell logs an error and ends the
                // purchase before the item is moved.
                if (resource == null)
                {
                    UnityEngine.Debug.LogError("Required resource is not for sale in the EventShop: " + missingResource.Key.GUICard.Name);
                    return;
                }

                uint resourceMissingAmount = missingResource.Value;

                resource.MoveTo(Game.Me.Hold, resourceMissingAmount);
            }
        }

        shipItem.MoveTo(Game.Me.Hold, requestedItem.Amount);
        eventShop.RequestItems();
    }
}
