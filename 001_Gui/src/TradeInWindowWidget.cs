using UnityEngine;

/// <summary>
/// The event shop window: what the current event shop offers, listed in its grid, and how much of
/// the event's resources the player has.
/// </summary>
public class TradeInWindowWidget : ContentWindowWidget
{
    [SerializeField]
    private UILabel resourcesLabel;
    [SerializeField]
    private UIGrid itemGrid;

    public void SetEventShopCard(EventShopCard card)
    {
        TitleBar.TitleLabel.text = Gui.Tools.ParseMessage(card.ShopName);
    }

    public void SetAvailableResources(ItemList resources)
    {
        string text = string.Empty;
        foreach (ShipItem resource in resources)
        {
            ItemCountable countable = resource as ItemCountable;
            text += resource.ItemGUICard.Name + ": " + (countable != null ? countable.Count : 1) + "\n";
        }
        resourcesLabel.text = text;
    }

    public void UpdateItems(ItemList items)
    {
        foreach (Transform child in itemGrid.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (ShipItem item in items)
        {
            UILabel entry = NGUITools.AddChild<UILabel>(itemGrid.gameObject);
            entry.text = item.ItemGUICard.Name;
        }
        itemGrid.Reposition();
    }
}
