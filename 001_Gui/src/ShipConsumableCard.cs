using System;

/// <summary>
/// A stackable item (ammo, resource, augment): the ability kind and tier it serves and what one
/// purchase brings.
/// </summary>
public class ShipConsumableCard : Card
{
    public GUICard GUICard;
    public byte Tier;
    public ShopItemType ConsumableType;
    public uint buyCount = 1;
    public ConsumableAttribute[] sortingAttributes = new ConsumableAttribute[0];
    public byte effectType;
    public bool IsAugment;
    public AugmentActionType Action;
    public ObjectStats ItemBuffAdd;
    // Used as soon as it reaches the hold (or the locker while docked).
    public bool AutoUse;

    public ShipConsumableCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Tier, ConsumableType, buyCount, sortingAttributes, effectType, IsAugment,
    // Action, ItemBuffAdd, AutoUse. The GUI card shares this card's GUID.
    public override void Read(BgoProtocolReader r)
    {
        Tier = r.ReadByte();
        ConsumableType = (ShopItemType)r.ReadByte();
        buyCount = r.ReadUInt32();
        sortingAttributes = r.ReadDescArray<ConsumableAttribute>();
        effectType = r.ReadByte();
        IsAugment = r.ReadBoolean();
        Action = (AugmentActionType)r.ReadByte();
        ItemBuffAdd = r.ReadDesc<ObjectStats>();
        AutoUse = r.ReadBoolean();
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
    }
}
