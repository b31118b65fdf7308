/*
 * Immutable pairing of a shop item category with the set of levels an upgrade offer applies to.
 */
using System.Collections.Generic;

class CategoryLevels
{
    readonly ShopItemType category;
    readonly HashSet<int> levels;

    public CategoryLevels(ShopItemType category, HashSet<int> levels)
    {
        this.category = category;
        this.levels = levels;
    }

    public ShopItemType Category()
    {
        return category;
    }

    public HashSet<int> Levels()
    {
        // Returns the stored set itself, not a copy.
        return levels;
    }

    public override string ToString()
    {
        return string.Format("Category: {0}, Levels: {1}", category, levels);
    }
}
