/*
 * Links game messages to the trade-in window. On UiCreated it instantiates the window prefab and
 * registers it with the GuiDataProvider. Later messages open or close the window, feed it shop
 * items and hold resources, and show or hide the event shop system button. The window reference is
 * set only when UiCreated is handled, so that message has to arrive before the others.
 */
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using static BgoProtocol;
using UnityEngine;

public class EventShopMediator : View<Message>
{
    public const string NAME = "EventShopMediator";

    private TradeInWindowWidget tradeInWindow;

    public EventShopMediator()
        : base(NAME)
    {
    }

    public override void  OnAfterAttach()
    {
        this.AddMessageInterest(Message.UiCreated);

        this.AddMessageInterest(Message.ShowTradeInWindow);
        this.AddMessageInterest(Message.EventShopAvailability);
        this.AddMessageInterest(Message.EventShopInventory);
        this.AddMessageInterest(Message.PlayerHoldChanged);

        this.AddMessageInterest(Message.LoadNewLevel);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {

        switch (message.Id)
        {
            case Message.UiCreated:
                this.AttachView();
                break;

            case Message.ShowTradeInWindow:
                this.ToggleTradeInWindow();
                break;

            case Message.EventShopInventory:
                this.UpdateItems((ItemList)message.Data);
                break;

            case Message.PlayerHoldChanged:
                this.tradeInWindow.SetAvailableResources((ItemList)message.Data);
                break;

            case Message.EventShopAvailability:

                // The as cast yields null for missing or other data, which takes the hide branch
                // below.
                var shopCard = message.Data as EventShopCard;
                this.ToggleEventShopAvailability(shopCard);
                break;

            case Message.LoadNewLevel:
                this.tradeInWindow.Close();
                break;
        }
    }

    private void ToggleEventShopAvailability(EventShopCard shopCard)
    {
        // The queued action returns false without touching anything while the player's level is
        // below 2. Otherwise it either shows the button and passes the card to the window, or
        // hides the button and closes an open window, and then re-initialises the system buttons.
        Game.DelayedActions.Add(() =>
        {
            if (Game.Me.Level < 2)
            {
                return false;
            }

            var buttonWindow = Game.GUIManager.SystemButtons;

            if (shopCard != null)
            {              
                buttonWindow.ShowEventShop(true);
                this.tradeInWindow.SetEventShopCard(shopCard);
            }
            else
            {
                buttonWindow.ShowEventShop(false);

                if (this.tradeInWindow.IsOpen)
                {
                    this.tradeInWindow.Close();
                }
            }

            buttonWindow.Init();
            return true;
        });

        // Normal sector
        if (GameLevel.Instance != null && !Game.IsLoadingLevel && shopCard != null && !(GameLevel.Instance is TransScene))
        {
            Game.DelayedActions.Awake();
        }
    }

    private void UpdateItems(ItemList items)
    {     
        this.tradeInWindow.UpdateItems(items);        
    }

    private void ToggleTradeInWindow()
    {
        if(!this.tradeInWindow.IsOpen)
        {
            this.tradeInWindow.Open();
        }
        else
        {
            this.tradeInWindow.Close();
        }
    }

    private void AttachView()
    {
        // Loads and instantiates the window prefab from Resources, and the widget component on it
        // becomes tradeInWindow.
        var prefab = (GameObject) GameObject.Instantiate(Resources.Load("GUI/gui_2013/ui_elements/event_shop/TradeInWindow"));
        this.tradeInWindow = prefab.GetComponent<TradeInWindowWidget>();

        if(tradeInWindow == null)
        {
            Debug.LogError("TradeInWindowWidget was not registered correctly");
        }

        var guiDataProvider = this.OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider;
        guiDataProvider.AddWindow(this.tradeInWindow);
    }
}
