using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

/// <summary>
/// Mediates the UI elements for the shop room (communication with the outside world.
/// Instances of this class are to be registered into the Facade once the user enters the shop room.
/// </summary>
public class ShopMediator : View<Message>
{
    public const string NAME = "ShopMediator";

    /// <summary>
    /// Instantiate a new ShopMediator.
    /// </summary>
    public ShopMediator()
        : base(NAME)
    {
    }


    /// <summary>
    /// Register for messages!
    /// </summary>
    public override void OnAfterAttach()
    {
        // This must match the cases handled in ReceiveMessage, or messages are never delivered
        // here.
        AddMessageInterest(Message.ShopResourcesMissing);
        AddMessageInterest(Message.ShopSwitchCategory);
        AddMessageInterest(Message.ShopCanOnlyBuyOnce);
        AddMessageInterest(Message.ShopSellJunkConfirm);
        AddMessageInterest(Message.ShopSellJunk);
    }


    /// <summary>
    /// Called for every message that passes through the Facade.
    /// </summary>
    /// <param name="message">A Message.</param>
    public override void ReceiveMessage(IMessage<Message> message)
    {
        // Message data is cast to the type each message carries, so a sender must pass exactly
        // that type.
        switch (message.Id)
        {
            case Message.ShopResourcesMissing:
                OnResourcesMissing((List<ResourceType>)message.Data);
                break;
            case Message.ShopSwitchCategory:
                OnShopSwitchCategory((ShopCategory)message.Data);
                break;
            case Message.ShopCanOnlyBuyOnce:
                OnCanOnlyBuyOnce();
                break;
            case Message.ShopSellJunkConfirm:
                OnSellJunkCalculatePrice((GUIShopSellJunkWindow)message.Data);
                break;
            case Message.ShopSellJunk:
                OnSellJunk();
                break;
        }
    }

    /// <summary>
    /// Called when users wanted to buy an Item but doesn't have the necessary resources.
    /// </summary>
    /// <param name="missingResources">The required material.</param>
    void OnResourcesMissing(List<ResourceType> missingResources)
    {
        GUIShopCantbuyWindow window = Game.GUIManager.Find<GUIShopCantbuyWindow>();
        // A buy-once notice that is already showing is not overwritten by a missing-resources
        // notice.
        if (window.forRepeat == true && window.IsRendered)
            return;
        window.MissingResources = missingResources;
        // This clears the buy-once mode so the window shows the missing resources.
        window.forRepeat = false;
        window.Show();
    }

    void OnShopSwitchCategory(ShopCategory category)
    {
        ShopWindow window = Game.GUIManager.Find<ShopWindow>();
        window.SelectCategory(category, ShopItemType.None);
    }

    void OnCanOnlyBuyOnce()
    {
        GUIShopCantbuyWindow window = Game.GUIManager.Find<GUIShopCantbuyWindow>();
        // The same window is reused in buy-once mode; the flag selects which message it shows.
        window.forRepeat = true;
        window.Show();
    }

    void OnSellJunkCalculatePrice(GUIShopSellJunkWindow confirmWindow)
    {
        Price price = new Price();
        // This sums the sell price of every junk item. A countable stack adds its price times its
        // count, and any other item counts as one.
        foreach (ShipItem shipItem in Game.Me.Hold)
        {
            if (shipItem.ShopItemCard.ItemType != ShopItemType.Junk) continue;

            uint stackCount = 1;
            if (shipItem is ItemCountable)
            {
                ItemCountable item = (ItemCountable)shipItem;
                stackCount = item.Count;
            }
            price.AddPrice(shipItem.ShopItemCard.SellPrice, stackCount);
        }
        // Only the price is computed here; the items are moved by the separate ShopSellJunk
        // message.
        confirmWindow.SellPrice = price;
    }

    void OnSellJunk()
    {
        foreach (ShipItem shipItem in Game.Me.Hold)
        {
            if (shipItem.ShopItemCard.ItemType != ShopItemType.Junk) continue;
            // Each junk item in the hold is moved to the shop, which sells it.
            shipItem.MoveTo(Shop.Local);
        }
    }
}
