using System;

/// <summary>
/// A conversion campaign offer: its texts and the pictures shown per faction.
/// </summary>
public class SpecialOfferCard : Card
{
    public string Name = string.Empty;
    public string Description = string.Empty;
    public string OfferIconPath = string.Empty;
    public string OfferImagePathColonial = string.Empty;
    public string OfferImagePathCylon = string.Empty;

    public SpecialOfferCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Name, Description, OfferIconPath, OfferImagePathColonial, OfferImagePathCylon.
    public override void Read(BgoProtocolReader r)
    {
        Name = r.ReadString();
        Description = r.ReadString();
        OfferIconPath = r.ReadString();
        OfferImagePathColonial = r.ReadString();
        OfferImagePathCylon = r.ReadString();
    }
}
