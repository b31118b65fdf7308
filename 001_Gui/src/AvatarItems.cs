using System.Collections.Generic;

/// <summary>
/// An avatar's look: one chosen value (race, sex, a part's name) per avatar item.
/// </summary>
public class AvatarItems
{
    protected readonly Dictionary<AvatarItem, string> items = new Dictionary<AvatarItem, string>();

    // An item not chosen gives an empty string.
    public string GetItem(AvatarItem item)
    {
        string value;
        return items.TryGetValue(item, out value) ? value : string.Empty;
    }
}
