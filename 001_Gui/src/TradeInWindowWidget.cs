using UnityEngine;

/// <summary>
/// The event shop window: what the current event shop offers, listed in its grid (clicking an
/// entry buys one), and how much of the event's resources the player has.
/// </summary>
public class TradeInWindowWidget : ContentWindowWidget
{
    [SerializeField]
    private UILabel resourcesLabel;
    [SerializeField]
    private UIGrid itemGrid;

    private EventShopCard shopCard;

    public void SetEventShopCard(EventShopCard card)
    {
        shopCard = card;
        TitleBar.TitleLabel.text = Gui.Tools.ParseMessage(card.ShopName);
    }

    // The event's resources as its card names them, with the count held of each.
    public void SetAvailableResources(ItemList resources)
    {
        string text = string.Empty;
        if (shopCard != null)
        {
            foreach (uint resource in shopCard.EventResources)
            {
                GUICard card = (GUICard)Game.Catalogue.FetchCard(resource, CardView.GUI);
                text += card.Name + ": " + resources.GetCountByGUID(resource) + "\n";
            }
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
            UILabel entry = GuiWidgetsFactory.AddLabel(itemGrid.gameObject, new Vector2(itemGrid.cellWidth, 16f), ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_EVENT), 5, 16, UIWidget.Pivot.TopLeft, UILabel.Overflow.ResizeHeight);
            entry.text = item.ItemGUICard.Name;
            entry.gameObject.AddComponent<ButtonWidget>().handleClick = () => FacadeFactory.GetInstance().SendMessage(Message.EventShopBuy, new ItemAmountTupel(item, 1));
            NGUITools.AddWidgetCollider(entry.gameObject);
        }
        itemGrid.Reposition();
    }

    // The list is asked for on every opening; the reply comes back as EventShopInventory.
    public override void OnWindowOpen()
    {
        base.OnWindowOpen();
        SetAvailableResources(Game.Me.Hold);
        ShopProtocol.GetProtocol().RequestEventShopItems();
    }
}
