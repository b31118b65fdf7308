/*
 * Holds an amount for each currency card, read from the wire or summed from other prices, and
 * compares it with the player's hold. When a shop item card is given, the enough-checks and the
 * max-count use discounted amounts. The missing-amount methods use the raw amounts rounded up.
 * GetBuyForCubitsPrice builds on GetMissingResourcesAmount and converts each shortfall into cubits
 * through that currency's own buy price.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// An amount of each currency (a resource card) to pay. Checks against the hold apply the item's
/// shop discount first.
/// </summary>
public class Price : IProtocolRead
{
    public Dictionary<ShipConsumableCard, float> items = new Dictionary<ShipConsumableCard, float>();

    // Wire layout: a length, then per currency its card GUID and the amount as a float. The
    // currency cards load through the catalogue.
    public void Read(BgoProtocolReader r)
    {
        // Clearing first makes a second Read replace the price instead of adding to it.
        items.Clear();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            ShipConsumableCard card = (ShipConsumableCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.ShipConsumable);
            // A GUID that appears twice keeps the amount read last.
            items[card] = r.ReadSingle();
        }
    }

    public bool UsesMerits
    {
        get
        {
            foreach (ShipConsumableCard card in items.Keys)
            {
                if (card.CardGUID == (uint)ResourceType.Token)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void AddPrice(Price price, uint count)
    {
        foreach (KeyValuePair<ShipConsumableCard, float> pair in price.items)
        {
            float amount;
            // A currency not yet present reads as 0, so adding a price of 5 with count 3 gives 15.
            items.TryGetValue(pair.Key, out amount);
            items[pair.Key] = amount + pair.Value * count;
        }
    }

    private static float Discounted(ShopItemCard card, float amount)
    {
        float discounted;
        // With no card, or when ApplyDiscount reports no discount, the full amount is used.
        if (card != null && Shop.ApplyDiscount(out discounted, card.CardGUID, amount))
        {
            return discounted;
        }
        return amount;
    }

    private static uint InHold(ShipConsumableCard card)
    {
        return Game.Me.Hold.GetCountByGUID(card.CardGUID);
    }

    public bool IsEnoughInHangar()
    {
        return IsEnoughInHangar(null, 1);
    }

    public bool IsEnoughInHangar(uint count)
    {
        return IsEnoughInHangar(null, (int)count);
    }

    public bool IsEnoughInHangar(ShopItemCard card)
    {
        return IsEnoughInHangar(card, 1);
    }

    public bool IsEnoughInHangar(ShopItemCard card, int count)
    {
        foreach (KeyValuePair<ShipConsumableCard, float> pair in items)
        {
            // The discounted amount per unit is multiplied by count; for example, 30 discounted to
            // 24 with count 2 needs 48 in the hold.
            if (InHold(pair.Key) < Discounted(card, pair.Value) * count)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsEnoughInHangar(ResourceType resource, ShopItemCard card)
    {
        foreach (KeyValuePair<ShipConsumableCard, float> pair in items)
        {
            // Only the named resource is checked, and any other currency in the price passes.
            if (pair.Key.CardGUID == (uint)resource && InHold(pair.Key) < Discounted(card, pair.Value))
            {
                return false;
            }
        }
        return true;
    }

    public List<ResourceType> GetMissingResources()
    {
        return GetMissingResources(1);
    }

    public List<ResourceType> GetMissingResources(int count)
    {
        List<ResourceType> missing = new List<ResourceType>();
        foreach (ShipConsumableCard card in GetMissingResourcesAmount(count).Keys)
        {
            missing.Add((ResourceType)card.CardGUID);
        }
        return missing;
    }

    public Dictionary<ShipConsumableCard, uint> GetMissingResourcesAmount(int count)
    {
        Dictionary<ShipConsumableCard, uint> missing = new Dictionary<ShipConsumableCard, uint>();
        foreach (KeyValuePair<ShipConsumableCard, float> pair in items)
        {
            // Rounded up with no discount: 2.5 per unit times 3 needs 8.
            uint needed = (uint)Math.Ceiling(pair.Value * count);
            uint have = InHold(pair.Key);
            if (have < needed)
            {
                missing.Add(pair.Key, needed - have);
            }
        }
        return missing;
    }

    /// <summary>
    /// The largest count whose every currency the hold covers; an item without a price gives
    /// int.MaxValue.
    /// </summary>
    public int GetMaxCountWeCanBuy(ShopItemCard card)
    {
        int max = int.MaxValue;
        foreach (KeyValuePair<ShipConsumableCard, float> pair in items)
        {
            float each = Discounted(card, pair.Value);
            if (each > 0f)
            {
                // Integer truncation gives whole units, so a hold of 100 at 30 each allows 3. A
                // currency priced at 0 does not limit the count.
                max = Math.Min(max, (int)(InHold(pair.Key) / each));
            }
        }
        return max;
    }

    /// <summary>
    /// Cubits needed to buy the missing currencies; the cubits part of this price itself counts as
    /// missing too when the hold lacks it.
    /// </summary>
    public uint GetBuyForCubitsPrice()
    {
        float cubits = 0f;
        foreach (KeyValuePair<ShipConsumableCard, uint> pair in GetMissingResourcesAmount(1))
        {
            // A cubit shortfall is counted one to one.
            if (pair.Key.CardGUID == (uint)ResourceType.Cubits)
            {
                cubits += pair.Value;
                continue;
            }
            // Each other missing currency's own buy price is fetched, and only its cubit part,
            // times the missing amount, is added.
            ShopItemCard resourcePrice = (ShopItemCard)Game.Catalogue.FetchCard(pair.Key.CardGUID, CardView.Price);
            foreach (KeyValuePair<ShipConsumableCard, float> cost in resourcePrice.BuyPrice.items)
            {
                if (cost.Key.CardGUID == (uint)ResourceType.Cubits)
                {
                    cubits += cost.Value * pair.Value;
                }
            }
        }
        // Rounded up, so 12.4 cubits becomes 13.
        return (uint)Math.Ceiling(cubits);
    }
}
