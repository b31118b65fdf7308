/// <summary>
/// A stack of one consumable card (ammo, resources, augments).
/// </summary>
public class ItemCountable : ShipItem
{
    public ShipConsumableCard Card;
    public ushort Count;
    // Set by the consumable panels for shop entries that must not be offered for buying.
    public bool disableBuying;

    public bool IsResource
    {
        get { return ShopItemCard != null && ShopItemCard.ItemType == ShopItemType.Resource; }
    }

    protected override uint DefaultMoveCount
    {
        get { return Count; }
    }

    public void Use()
    {
        PlayerProtocol.GetProtocol().UseAugment(this);
    }

    // Wire order: ShipItem's fields, then Count.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Count = r.ReadUInt16();
        Card = (ShipConsumableCard)Game.Catalogue.FetchCard(CardGUID, CardView.ShipConsumable);
        IsLoaded.Depend(Card);
    }
}
