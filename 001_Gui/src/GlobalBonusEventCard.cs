using System;

/// <summary>
/// A bonus event running for everyone, announced with its banner.
/// </summary>
public class GlobalBonusEventCard : Card
{
    public BannerCard BannerCard;

    public GlobalBonusEventCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: the banner card's GUID.
    public override void Read(BgoProtocolReader r)
    {
        BannerCard = (BannerCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Banner);
        IsLoaded.Depend(BannerCard);
    }
}
