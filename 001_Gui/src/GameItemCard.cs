using System;

/// <summary>
/// Anything the shop shows as an item: it has a GUI card (name, icon) and a price card, both fetched
/// under the item's card GUID.
/// </summary>
public abstract class GameItemCard : Card
{
    public GUICard ItemGUICard;
    public ShopItemCard ShopItemCard;

    public GameItemCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    protected void FetchItemCards()
    {
        this.ItemGUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        this.ShopItemCard = (ShopItemCard)Game.Catalogue.FetchCard(CardGUID, CardView.Price);
        IsLoaded.Depend(this.ItemGUICard, this.ShopItemCard);
    }
}
