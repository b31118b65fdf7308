/*
 * Listens for ShipListChanged messages and, while the ship shop dialog exists and is rendered,
 * refreshes its ship list. Otherwise the message is ignored.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using Gui.ShipShop;

public class ShipShopMediator : View<Message>
{
    public const string NAME = "ShipShopMediator";

    public ShipShopMediator() : base(NAME){}

    public override void ReceiveMessage(IMessage<Message> message)
    {
        Gui.ShipShop.ShipShop shipShop = Game.GUIManager.Find<Gui.ShipShop.ShipShop>();
        if (shipShop == null || !shipShop.IsRendered)
            return;

        switch (message.Id)
        {
                case Message.ShipListChanged :
                     shipShop.UpdateShipList();
                     break;
        }
    }

    public override void OnAfterAttach()
    {
        // Interest is registered after attaching; only this message reaches ReceiveMessage's
        // switch.
        AddMessageInterest(Message.ShipListChanged);
    }
}
