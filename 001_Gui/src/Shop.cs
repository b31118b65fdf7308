using System.Collections.Generic;

/// <summary>
/// The station's shop: what it sells (an item list the server fills) and the sales running on
/// items and upgrade levels.
/// </summary>
public class Shop : ItemList
{
    // The shop's tag on the wire; ContainerType names only the tags its users name.
    private const ContainerType ShopContainer = (ContainerType)4;

    private class ShopContainerID : IContainerID
    {
        void IProtocolWrite.Write(BgoProtocolWriter w)
        {
            w.Write((byte)ShopContainer);
        }

        public ContainerType GetContainerType()
        {
            return ShopContainer;
        }
    }

    private static Shop local;

    private readonly Dictionary<uint, ShopDiscount> itemDiscounts = new Dictionary<uint, ShopDiscount>();
    private readonly List<UpgradeShopOffer> upgradeOffers = new List<UpgradeShopOffer>();

    public Shop() : base(new ShopContainerID())
    {
        local = this;
    }

    public static Shop Local
    {
        get { return local; }
    }

    public void RequestItems()
    {
        ShopProtocol.GetProtocol().RequestItems();
    }

    // Layout: a length, then per offer its percentage (byte), its seconds left (int) and the card
    // GUIDs it covers. A new schedule replaces the old one.
    public void DecodeItemOfferSchedule(BgoProtocolReader br)
    {
        itemDiscounts.Clear();
        int count = br.ReadLength();
        for (int i = 0; i < count; i++)
        {
            byte percentage = br.ReadByte();
            int expiry = br.ReadInt32();
            ShopDiscount discount = new ShopDiscount(percentage, expiry);
            foreach (uint guid in br.ReadUInt32List())
            {
                itemDiscounts[guid] = discount;
            }
        }
    }

    // Layout: a length, then each offer as UpgradeShopOffer.Decode reads it.
    public void DecodeUpgradeOfferSchedule(BgoProtocolReader br)
    {
        upgradeOffers.Clear();
        int count = br.ReadLength();
        for (int i = 0; i < count; i++)
        {
            upgradeOffers.Add(UpgradeShopOffer.Decode(br));
        }
    }

    public static ShopDiscount FindItemDiscount(uint cardGUID)
    {
        ShopDiscount discount;
        if (local == null || !local.itemDiscounts.TryGetValue(cardGUID, out discount) || discount.HasExpired())
        {
            return null;
        }
        return discount;
    }

    /// <summary>
    /// False and the price unchanged when the item is not on sale.
    /// </summary>
    public static bool ApplyDiscount(out float result, uint cardGUID, float price)
    {
        ShopDiscount discount = FindItemDiscount(cardGUID);
        result = discount != null ? discount.ApplyDiscount(price) : price;
        return discount != null;
    }

    public static ShopDiscount FindUpgradeDiscount(ShopItemType category, int level)
    {
        if (local == null)
        {
            return null;
        }
        foreach (UpgradeShopOffer offer in local.upgradeOffers)
        {
            ShopDiscount discount = offer.FindDiscount(category, level);
            if (discount != null)
            {
                return discount;
            }
        }
        return null;
    }

    public static bool IsUpgradeDiscounted(ShopItemType category, int level)
    {
        return FindUpgradeDiscount(category, level) != null;
    }

    public static ShopItemType FindShopCategoryForSlotType(ShipSlotType slotType)
    {
        switch (slotType)
        {
            case ShipSlotType.weapon:
            case ShipSlotType.gun:
            case ShipSlotType.launcher:
            case ShipSlotType.defensive_weapon:
            case ShipSlotType.special_weapon:
                return ShopItemType.Weapon;
            case ShipSlotType.computer:
                return ShopItemType.Computer;
            case ShipSlotType.hull:
                return ShopItemType.Hull;
            case ShipSlotType.engine:
                return ShopItemType.Engine;
            case ShipSlotType.ship_paint:
                return ShopItemType.ShipPaint;
            case ShipSlotType.avionics:
                return ShopItemType.Avionics;
            default:
                return ShopItemType.Unknown;
        }
    }

    // A ship upgrade is one level up, so the ship category's level 1 sale applies.
    public static Price GetDiscountedShipUpgradePrice(Price price)
    {
        ShopDiscount discount = FindUpgradeDiscount(ShopItemType.Ship, 1);
        if (discount == null)
        {
            return price;
        }
        Price discounted = new Price();
        foreach (KeyValuePair<ShipConsumableCard, float> pair in price.items)
        {
            discounted.items.Add(pair.Key, discount.ApplyDiscount(pair.Value));
        }
        return discounted;
    }
}
