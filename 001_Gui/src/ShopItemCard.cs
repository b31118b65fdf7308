using System;

/// <summary>
/// The shop's view of an item (CardView.Price): what it costs to buy, sell and upgrade, and where
/// the shop lists it.
/// </summary>
public class ShopItemCard : Card
{
    public Price BuyPrice = new Price();
    public Price SellPrice = new Price();
    public Price UpgradePrice = new Price();
    public ShopCategory Category;
    public ShopItemType ItemType;
    public Faction Faction;
    public bool CanBeSold;
    public string[] SortingKeys = new string[0];

    public ShopItemCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool MatchesSortingKey(string key)
    {
        return Array.IndexOf(SortingKeys, key) >= 0;
    }

    // Wire order: Category, ItemType, Faction, CanBeSold, SortingKeys, BuyPrice, SellPrice,
    // UpgradePrice (each price as Price.Read lays it out).
    public override void Read(BgoProtocolReader r)
    {
        Category = (ShopCategory)r.ReadByte();
        ItemType = (ShopItemType)r.ReadByte();
        Faction = (Faction)r.ReadByte();
        CanBeSold = r.ReadBoolean();
        SortingKeys = r.ReadStringArray();
        BuyPrice = r.ReadDesc<Price>();
        SellPrice = r.ReadDesc<Price>();
        UpgradePrice = r.ReadDesc<Price>();
        // The card is loaded once every currency card it names is.
        foreach (Price price in new Price[] { BuyPrice, SellPrice, UpgradePrice })
        {
            foreach (ShipConsumableCard currency in price.items.Keys)
            {
                IsLoaded.Depend(currency);
            }
        }
    }
}
