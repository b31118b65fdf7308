/*
 * A discount offer restricted to chosen shop categories and item levels, decoded from the protocol
 * stream. The Discount comes from the base offer, and lookups find nothing once it has expired.
 */
using System;
using System.Collections.Generic;

class UpgradeShopOffer : AbstractShopOffer
{
    private List<CategoryLevels> categoryLevels;

    private UpgradeShopOffer(int percentage, int expiry, List<CategoryLevels> categoryLevels)
        : base(percentage, expiry)
    {
        // An empty category list is rejected, so a decoded offer with a category count of 0 throws
        // here.
        if (categoryLevels.Count == 0)
        {
            throw new ArgumentException("You must specify at least one caetory with levels to be discounted.", "categoryLevels");
        }

        this.categoryLevels = categoryLevels;
    }

    public override string ToString()
    {
        return String.Format("CategoryLevels: {0}", categoryLevels);
    }

    public static UpgradeShopOffer Decode(BgoProtocolReader input)
    {
        var categories = new List<CategoryLevels>();

        // Wire order: a percentage byte, an int32 expiry, then a length-prefixed list of
        // categories, each one a category byte followed by a length-prefixed list of int32 levels.
        var percentage = input.ReadByte();
        var expiry = input.ReadInt32();

        int count = input.ReadLength();

        for (; count > 0; count--)
        {
            var category = (ShopItemType)input.ReadByte();

            var levels = new HashSet<int>();
            int leventCount = input.ReadLength();

            for (; leventCount > 0; leventCount--)
            {
                var level = input.ReadInt32();
                // Repeated levels collapse into a single set entry.
                levels.Add(level);
            }

            categories.Add(new CategoryLevels(category, levels));
        }

        return new UpgradeShopOffer(percentage, expiry, categories);
    }

    public ShopDiscount FindDiscount(ShopItemType category, int level)
    {
        if (IsDiscounted(category, level))
        {
            return this.Discount;
        }

        return null;
    }

    public bool IsDiscounted(ShopItemType category, int level)
    {
        // An expired discount applies to nothing; otherwise the first category entry that contains
        // the level gives a match.
        if (Discount.HasExpired())
        {
            return false;
        }

        foreach (CategoryLevels cl in categoryLevels)
        {
            if (category == cl.Category() && cl.Levels().Contains(level))
            {
                return true;
            }
        }

        return false;
    }
}
