using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pack of items sold as one, with an icon of its own.
/// </summary>
public class StarterKitCard : Card
{
    public GUICard GUICard;
    public List<ShipItem> Items = new List<ShipItem>();
    private string iconPath = string.Empty;

    public StarterKitCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public Texture2D icon
    {
        get { return string.IsNullOrEmpty(iconPath) ? null : ResourceLoader.Load<Texture2D>(iconPath); }
    }

    // Wire order: icon path, the items (ItemFactory list). The GUI card shares the kit's GUID.
    public override void Read(BgoProtocolReader r)
    {
        iconPath = r.ReadString();
        Items = ItemFactory.ReadList<ShipItem>(r);
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
        foreach (ShipItem item in Items)
        {
            IsLoaded.Depend(item);
        }
    }
}
