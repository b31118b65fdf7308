using System;
using System.Collections.Generic;
using CouchDB;
using Json;
using Paperdolls;
using Paperdolls.PaperdollServerData;
using UnityEngine;

/// <summary>
/// A kind of ship: its place in the hangar, its upgrade and variants, its slots and paperdolls.
/// </summary>
public class ShipCard : GameItemCard
{
    public ushort HangarID;
    // 0 when the ship is no variant of another.
    public ushort ParentHangarID;
    public List<ushort> VariantHangarIDs = new List<ushort>();
    public byte Level;
    public byte Tier;
    public Faction Faction;
    public float Durability;
    public bool CubitOnlyRepair;
    public bool IsUpgraded;
    public ShipCard NextCard;
    public WorldCard WorldCard;
    public uint ShipObjectKey;
    public List<ShipRole> ShipRoles = new List<ShipRole>();
    public ShipRoleDeprecated ShipRoleDeprecated;
    public ObjectStats Stats;
    public List<ShipSlotCard> SlotCards = new List<ShipSlotCard>();
    public List<ShipImmutableSlot> ImmutableSlots = new List<ShipImmutableSlot>();
    private byte requiredPlayerLevel;
    private string paperdollLayoutName = string.Empty;
    private PaperdollLayouts paperdollLayouts;

    public ShipCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool HasParent
    {
        get { return ParentHangarID != 0; }
    }

    public HangarShip GetHangarShip
    {
        get { return Game.Me.Hangar[HangarID]; }
    }

    public bool HaveShip
    {
        get { return GetHangarShip != null; }
    }

    public int RequiredPlayerLevel()
    {
        return requiredPlayerLevel;
    }

    public Paperdolls.PaperdollLayoutBig.PaperdollLayoutBig PaperdollLayoutBig
    {
        get { return Layouts.PaperdollLayoutBig; }
    }

    public Paperdolls.PaperdollLayoutSmall.PaperdollLayoutSmall PaperdollLayoutSmall
    {
        get { return Layouts.PaperdollLayoutSmall; }
    }

    // Read from Resources on first use; a ship without a layout file gets empty layouts.
    private PaperdollLayouts Layouts
    {
        get
        {
            if (paperdollLayouts == null)
            {
                TextAsset asset = ResourceLoader.Load(PaperdollLayouts.PaperdollLayoutPath + paperdollLayoutName) as TextAsset;
                paperdollLayouts = asset != null ? JsonSerializator.Deserialize<PaperdollLayouts>(JsonReader.Parse(asset.text)) : new PaperdollLayouts();
            }
            return paperdollLayouts;
        }
    }

    // Wire order: HangarID, ParentHangarID, VariantHangarIDs, Level, Tier, Faction, Durability,
    // CubitOnlyRepair, IsUpgraded, required player level, next ship's GUID (0 = none),
    // ShipObjectKey, ShipRoles (length + bytes), ShipRoleDeprecated, paperdoll layout file name,
    // Stats, SlotCards, ImmutableSlots. GUI, price and world cards share the ship's GUID.
    public override void Read(BgoProtocolReader r)
    {
        HangarID = r.ReadUInt16();
        ParentHangarID = r.ReadUInt16();
        VariantHangarIDs = r.ReadUInt16List();
        Level = r.ReadByte();
        Tier = r.ReadByte();
        Faction = (Faction)r.ReadByte();
        Durability = r.ReadSingle();
        CubitOnlyRepair = r.ReadBoolean();
        IsUpgraded = r.ReadBoolean();
        requiredPlayerLevel = r.ReadByte();
        uint nextGuid = r.ReadGUID();
        ShipObjectKey = r.ReadUInt32();
        ShipRoles = new List<ShipRole>();
        int roles = r.ReadLength();
        for (int i = 0; i < roles; i++)
        {
            ShipRoles.Add((ShipRole)r.ReadByte());
        }
        ShipRoleDeprecated = (ShipRoleDeprecated)r.ReadByte();
        paperdollLayoutName = r.ReadString();
        paperdollLayouts = null;
        Stats = r.ReadDesc<ObjectStats>();
        SlotCards = r.ReadDescList<ShipSlotCard>();
        ImmutableSlots = r.ReadDescList<ShipImmutableSlot>();
        FetchItemCards();
        WorldCard = (WorldCard)Game.Catalogue.FetchCard(CardGUID, CardView.World);
        IsLoaded.Depend(WorldCard);
        if (nextGuid != 0)
        {
            NextCard = (ShipCard)Game.Catalogue.FetchCard(nextGuid, CardView.Ship);
            IsLoaded.Depend(NextCard);
        }
    }
}
