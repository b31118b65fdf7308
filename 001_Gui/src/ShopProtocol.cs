/// <summary>
/// Requests shop stock, sales schedules and event-shop items from the server, and feeds the replies
/// into the shop data provider's Shop and EventShop objects. Regular shop replies go to a Shop that
/// is fetched once and cached in m_shop. The event shop is looked up again on each use and cleared
/// before each new item list is added. Results reach the UI through facade messages, some of them
/// only through handlers attached to the item flag or to the card's IsLoaded.
/// </summary>
public class ShopProtocol : BgoProtocol {

    public ShopProtocol() : base(ProtocolID.Shop) { } // Base constructor


    public enum Reply : ushort {
        Items = 2,
        Sales = 3,
        UpgradeSales = 4,
        ShopPrices = 8,
        BoughtShipSaleOffer = 12,
        EventShopItems = 14,
        EventShopAvailable = 16
    }

    public enum Request : ushort {
        Items = 1,
        Close = 11,
        BoughtShipSaleOffer = 13,
        EventShopItems = 15,
        AllSales = 17
    }

    /// <summary>
    /// Set on the first FetchShop call and reused after that.
    /// </summary>
    private Shop m_shop = null;

    public void RequestItems() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.Items);
        SendMessage(bw);
    }

    public void RequestAllSales() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.AllSales);
        SendMessage(bw);
    }
    
    public void RequestEventShopItems() {        
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.EventShopItems);
        SendMessage(bw);
    }

    public void RequestBoughtShipSaleOffer(uint rewardCardGuid) {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.BoughtShipSaleOffer);
        bw.Write(rewardCardGuid);
        SendMessage(bw);
    }
    
    public void Close() {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.Close);
        SendMessage(bw);
    }

    // Parse incomming messages
    public override void ParseMessage(ushort msgType, BgoProtocolReader br) {
        Reply rpl = (Reply)msgType;
        DebugAddMsg(rpl);

        switch (rpl) {

            case Reply.Items:
                ItemList shipitems = ItemFactory.ReadItemList(br);
                // Items are added without clearing the shop first, unlike the event-shop reply
                // below.
                FetchShop()._AddItems(shipitems);
                break;

            case Reply.EventShopItems:
                ItemList items = ItemFactory.ReadItemList(br);
                EventShop shop = FetchEventShop();                
                // The event shop is cleared before the new list is added, so each reply replaces
                // its contents.
                shop._Clear();
                shop._AddItems(items);
                Flag flag = new Flag();
                // Each received item is added as a dependency of the flag. The inventory message
                // is attached as its handler before Set is called.
                foreach (ShipItem item in items) {
                    flag.Depend(item);
                }
                flag.AddHandler(() => {                    
                    FacadeFactory.GetInstance().SendMessage(Message.EventShopInventory, shop);                    
                });
                flag.Set();
                break;

            case Reply.Sales: 
                FetchShop().DecodeItemOfferSchedule(br);
                break;

            case Reply.UpgradeSales:
                FetchShop().DecodeUpgradeOfferSchedule(br);
                // ShipListChanged is sent after the upgrade schedule is decoded; plain Sales
                // replies send no message.
                FacadeFactory.GetInstance().SendMessage(Message.ShipListChanged);
                break;

            case Reply.BoughtShipSaleOffer:
                // Both fields are read even when no sale dialog is open. The offer is disabled
                // only when the dialog exists and the purchase succeeded.
                uint rewardCardGuid = br.ReadGUID();
                bool shipWasPurchased = br.ReadBoolean();

                GuiShipSaleDialog dialog = Game.GUIManager.Find<GuiShipSaleDialog>();
                if (dialog != null) {
                    if (shipWasPurchased) {
                        dialog.DisableOffer(rewardCardGuid);
                    }
                }
                break;

            case Reply.EventShopAvailable:
                uint eventShopCardGuid = br.ReadGUID();
                bool eventShopAvailable = br.ReadBoolean();

                // When the shop is unavailable, Game.EventShopCard is set to null and null is
                // announced at once. When it is available, the card is announced only through its
                // IsLoaded handler.
                EventShopCard card = eventShopAvailable ? (EventShopCard)Game.Catalogue.FetchCard(eventShopCardGuid, CardView.EventShop) : null;                
                Game.EventShopCard = card;
                if (card == null) {
                    FacadeFactory.GetInstance().SendMessage(Message.EventShopAvailability, null);
                }
                else {
                    card.IsLoaded.AddHandler(() => FacadeFactory.GetInstance().SendMessage(Message.EventShopAvailability, card));
                }
                break;

            default:
                DebugUtility.LogError("Unknown server reply in Shop protocol: " + rpl);
                break;
        }
    }

    private Shop FetchShop() {
        if (m_shop == null)
            m_shop = ((ShopDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ShopDataProvider")).Shop;
        return m_shop;
    }

    private EventShop FetchEventShop() {        
        // Not cached, unlike FetchShop, so every call repeats the facade lookup.
        return ((ShopDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ShopDataProvider")).EventShop;        
    }

    public static ShopProtocol GetProtocol() {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Shop) as ShopProtocol;
    }
}
