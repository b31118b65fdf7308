using System;
using System.Collections.Generic;

/// <summary>
/// What a reward, bonus or sale brings: items, experience, and the payment package (if any) it is
/// bought through.
/// </summary>
public class RewardCard : Card
{
    public GUICard GUICard;
    public List<ShipItem> Items = new List<ShipItem>();
    public int Experience;
    public string Package = string.Empty;
    public uint ItemGroup;
    public ushort PackagedCubits;

    public RewardCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Experience, Package, ItemGroup, PackagedCubits (a uint), the items (ItemFactory list).
    public override void Read(BgoProtocolReader r)
    {
        Experience = r.ReadInt32();
        Package = r.ReadString();
        ItemGroup = r.ReadUInt32();
        PackagedCubits = (ushort)r.ReadUInt32();
        Items = ItemFactory.ReadList<ShipItem>(r);
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
        foreach (ShipItem item in Items)
        {
            IsLoaded.Depend(item);
        }
    }
}
