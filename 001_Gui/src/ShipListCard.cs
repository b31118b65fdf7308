using System;
using System.Collections.Generic;

/// <summary>
/// The ships one faction can own, in hangar order, with their variants.
/// </summary>
public class ShipListCard : Card
{
    public ShipCard[] ShipCards = new ShipCard[0];

    public ShipListCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Each ship's upgraded form, or the ship itself where it has none.
    public ShipCard[] UpgradeShipCards
    {
        get { return Array.ConvertAll(ShipCards, card => card.NextCard ?? card); }
    }

    public ShipCard Get(ushort hangarID)
    {
        return Array.Find(ShipCards, card => card.HangarID == hangarID);
    }

    // Null past the ship's last variant.
    public ShipCard GetVariantShipCard(ShipCard card, uint index)
    {
        if (card == null || index >= card.VariantHangarIDs.Count)
        {
            return null;
        }
        return Get(card.VariantHangarIDs[(int)index]);
    }

    // Wire order: the ships' GUIDs.
    public override void Read(BgoProtocolReader r)
    {
        List<uint> guids = r.ReadUInt32List();
        ShipCards = new ShipCard[guids.Count];
        for (int i = 0; i < guids.Count; i++)
        {
            ShipCards[i] = (ShipCard)Game.Catalogue.FetchCard(guids[i], CardView.Ship);
            IsLoaded.Depend(ShipCards[i]);
        }
    }
}
