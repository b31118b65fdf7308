using System.Collections.Generic;

/// <summary>
/// A ship system (weapon, computer, hull, engine, paint...) with its level card and its wear.
/// </summary>
public class ShipSystem : ShipItem
{
    public ShipSystemCard Card;
    public ShipSystemPaintCard PaintCard;
    public float Durability;

    public float Quality
    {
        get { return Card.Durability > 0f ? Durability / Card.Durability : 1f; }
    }

    public bool IsBroken
    {
        get { return Durability <= 0f && !Card.Indestructible; }
    }

    public ShipSystemCard GetMaxLevelCard()
    {
        ShipSystemCard card = Card;
        while (card.NextCard != null)
        {
            card = card.NextCard;
        }
        return card;
    }

    /// <summary>
    /// A system fits a ship when it names neither ship keys nor roles, or names the ship's key or
    /// one of its roles.
    /// </summary>
    public bool MeetsShipRestrictions(uint shipObjectKey, List<ShipRole> shipRoles)
    {
        bool byKey = Card.ShipObjectKeyRestrictions.Count > 0;
        bool byRole = Card.ShipRoleRestrictions.Count > 0;
        if (!byKey && !byRole)
        {
            return true;
        }
        if (byKey && Card.ShipObjectKeyRestrictions.Contains(shipObjectKey))
        {
            return true;
        }
        return byRole && shipRoles != null && shipRoles.Exists(role => Card.ShipRoleRestrictions.Contains(role));
    }

    /// <summary>
    /// Sums the upgrade prices of every level above the current one up to the given level.
    /// </summary>
    public CurrencyAmount GetPriceToUpgrade(int level, bool applyDiscount)
    {
        CurrencyAmount amount = new CurrencyAmount();
        ShopItemType category = Shop.FindShopCategoryForSlotType(Card.SlotType);
        for (ShipSystemCard card = Card.NextCard; card != null && card.Level <= level; card = card.NextCard)
        {
            ShopItemCard price = (ShopItemCard)Game.Catalogue.FetchCard(card.CardGUID, CardView.Price);
            ShopDiscount discount = applyDiscount ? Shop.FindUpgradeDiscount(category, card.Level) : null;
            foreach (KeyValuePair<ShipConsumableCard, float> pair in price.UpgradePrice.items)
            {
                amount.Add((ResourceType)pair.Key.CardGUID, discount != null ? discount.ApplyDiscount(pair.Value) : pair.Value);
            }
        }
        return amount;
    }

    /// <summary>
    /// The discount of the lowest level above the current one that is on sale, or null.
    /// </summary>
    public ShopDiscount FindDiscountInUpgradeLevels()
    {
        ShopItemType category = Shop.FindShopCategoryForSlotType(Card.SlotType);
        for (int level = Card.Level + 1; level <= Card.MaxLevel; level++)
        {
            ShopDiscount discount = Shop.FindUpgradeDiscount(category, level);
            if (discount != null)
            {
                return discount;
            }
        }
        return null;
    }

    public bool IsAnyUpgradeLevelOnSale()
    {
        return Card.UserUpgradeable && FindDiscountInUpgradeLevels() != null;
    }

    public void Upgrade(int level)
    {
        PlayerProtocol.GetProtocol().UpgradeSystem(this, (byte)level);
    }

    public void UpgradeSystemByPack(uint packCount)
    {
        PlayerProtocol.GetProtocol().UpgradeSystemByPack(this, packCount);
    }

    // Wire order: ShipItem's fields, then Durability. A paint system also has a paint card under
    // its GUID.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Durability = r.ReadSingle();
        Card = (ShipSystemCard)Game.Catalogue.FetchCard(CardGUID, CardView.ShipSystem);
        IsLoaded.Depend(Card);
        Card.IsLoaded.AddHandler(() =>
        {
            if (Card.SlotType == ShipSlotType.ship_paint)
            {
                PaintCard = (ShipSystemPaintCard)Game.Catalogue.FetchCard(CardGUID, CardView.ShipPaint);
            }
        });
    }
}
