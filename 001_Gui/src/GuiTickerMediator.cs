/*
 * Connects application messages to the ticker. After attaching, it listens for level load, ticker
 * messages, on-screen notifications and clear requests. On level load it takes Game.Ticker and
 * adds it to the GUI manager; until then, ticker and notification messages are ignored.
 * Notifications pass only when flagged to show and of a listed type, and they get a 900-second
 * lifetime.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

public class GuiTickerMediator : View<Message>
{
    public new const string NAME = "GuiTickerMediator";

    private GuiTicker view;

    /// <summary>
    /// Only these notification types reach the ticker; all others are dropped.
    /// </summary>
    private readonly List<OnScreenNotificationType> notificationsToDisplay = new List<OnScreenNotificationType>
    {
        OnScreenNotificationType.MiningShipUnderAttack,
        OnScreenNotificationType.AssigmentCompleted,
        OnScreenNotificationType.Emergency,
        OnScreenNotificationType.HeavyFight,
        OnScreenNotificationType.OutpostAttacked,
        OnScreenNotificationType.BeaconAttacked,
        OnScreenNotificationType.SectorFortificationLevel
    };

    public GuiTickerMediator()
        : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.LevelLoaded);
        AddMessageInterest(Message.ShowTickerMessage);
        AddMessageInterest(Message.ShowOnScreenNotification);
        AddMessageInterest(Message.ClearTicker);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.LevelLoaded:
                view = Game.Ticker;
                Game.GUIManager.AddPanel(view);
                break;
            case Message.ShowTickerMessage:
                if (view == null)
                    return;

                // Data is cast directly, so senders must attach a GuiTickerMessage.
                var tickerMessage = (GuiTickerMessage)message.Data;
                view.AddPendingMessage(tickerMessage);
                break;
            case Message.ShowOnScreenNotification:
                if (view == null)
                    return;

                var onScreenNotification = (OnScreenNotification)message.Data;
                if (onScreenNotification.Show && notificationsToDisplay.Contains(onScreenNotification.NotificationType))
                {
                    view.AddPendingMessage(new GuiTickerMessage(onScreenNotification.TextMessage, 900));
                }
                break;
            case Message.ClearTicker:
                view.Clear();
                break;
        }
    }
}
