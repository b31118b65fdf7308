using System;

/// <summary>
/// The look a paint system gives one ship: its model and skin.
/// </summary>
public class ShipSystemPaintCard : Card
{
    public string PrefabName = string.Empty;
    public string paintTexture = string.Empty;
    public ShipCard shipCard;

    public ShipSystemPaintCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // An empty prefab name keeps the ship's own model.
    public bool UsesDefaultModel
    {
        get { return string.IsNullOrEmpty(PrefabName); }
    }

    // Wire order: PrefabName, paintTexture, GUID of the ship it paints.
    public override void Read(BgoProtocolReader r)
    {
        PrefabName = r.ReadString();
        paintTexture = r.ReadString();
        shipCard = (ShipCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Ship);
        IsLoaded.Depend(shipCard);
    }
}
