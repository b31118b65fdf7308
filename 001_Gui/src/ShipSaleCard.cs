using System;
using System.Collections.Generic;

/// <summary>
/// A sale of one to three ship offers, each a reward card bought through its package.
/// </summary>
public class ShipSaleCard : Card
{
    public GUICard GUICard;
    public RewardCard[] ShipSales = new RewardCard[0];

    public ShipSaleCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: the GUIDs of the offers' reward cards.
    public override void Read(BgoProtocolReader r)
    {
        List<uint> offers = r.ReadUInt32List();
        ShipSales = new RewardCard[offers.Count];
        for (int i = 0; i < offers.Count; i++)
        {
            ShipSales[i] = (RewardCard)Game.Catalogue.FetchCard(offers[i], CardView.Reward);
            IsLoaded.Depend(ShipSales[i]);
        }
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
    }
}
