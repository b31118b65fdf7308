using System;
using System.Collections.Generic;

/// <summary>
/// One level of a ship system: what it needs and gives. Levels chain through NextCard.
/// </summary>
public class ShipSystemCard : Card
{
    public byte Level;
    public byte MaxLevel;
    public ShipSystemCard NextCard;
    public byte Tier;
    public ShipSlotType SlotType;
    public float Durability;
    public bool UserUpgradeable;
    public bool Indestructible;
    public bool Unique;
    public bool ReplaceableOnly;
    public byte MaxCountPerShip;
    public uint[] SkillHashes = new uint[0];
    public List<uint> ShipObjectKeyRestrictions = new List<uint>();
    public List<ShipRole> ShipRoleRestrictions = new List<ShipRole>();
    public List<ShipCard> ShipRestrictions = new List<ShipCard>();
    public ShipAbilityCard[] AbilityCards = new ShipAbilityCard[0];
    public ObjectStats StaticBuffs;
    public ObjectStats MultiplyBuffs;
    public StatView[] Views = new StatView[0];

    public ShipSystemCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    /// <summary>
    /// This card or the one further up the chain that has the level; null past the last level.
    /// </summary>
    public ShipSystemCard GetNextCardByLevel(int level)
    {
        ShipSystemCard card = this;
        while (card != null && card.Level < level)
        {
            card = card.NextCard;
        }
        return card;
    }

    // Wire order: Level, MaxLevel, next level's GUID (0 = none), Tier, SlotType, Durability,
    // UserUpgradeable, Indestructible, Unique, ReplaceableOnly, MaxCountPerShip, SkillHashes,
    // ShipObjectKeyRestrictions, role restrictions (byte list), GUIDs of the ships it is limited
    // to, GUIDs of its abilities, StaticBuffs, MultiplyBuffs, Views (ushort list).
    public override void Read(BgoProtocolReader r)
    {
        Level = r.ReadByte();
        MaxLevel = r.ReadByte();
        uint nextGuid = r.ReadGUID();
        Tier = r.ReadByte();
        SlotType = (ShipSlotType)r.ReadByte();
        Durability = r.ReadSingle();
        UserUpgradeable = r.ReadBoolean();
        Indestructible = r.ReadBoolean();
        Unique = r.ReadBoolean();
        ReplaceableOnly = r.ReadBoolean();
        MaxCountPerShip = r.ReadByte();
        SkillHashes = r.ReadUInt32List().ToArray();
        ShipObjectKeyRestrictions = r.ReadUInt32List();
        ShipRoleRestrictions = new List<ShipRole>();
        int roles = r.ReadLength();
        for (int i = 0; i < roles; i++)
        {
            ShipRoleRestrictions.Add((ShipRole)r.ReadByte());
        }
        ShipRestrictions = new List<ShipCard>();
        foreach (uint guid in r.ReadUInt32List())
        {
            ShipCard ship = (ShipCard)Game.Catalogue.FetchCard(guid, CardView.Ship);
            ShipRestrictions.Add(ship);
            IsLoaded.Depend(ship);
        }
        List<uint> abilities = r.ReadUInt32List();
        AbilityCards = new ShipAbilityCard[abilities.Count];
        for (int i = 0; i < abilities.Count; i++)
        {
            AbilityCards[i] = (ShipAbilityCard)Game.Catalogue.FetchCard(abilities[i], CardView.ShipAbility);
            IsLoaded.Depend(AbilityCards[i]);
        }
        StaticBuffs = r.ReadDesc<ObjectStats>();
        MultiplyBuffs = r.ReadDesc<ObjectStats>();
        List<ushort> views = r.ReadUInt16List();
        Views = views.ConvertAll(view => (StatView)view).ToArray();
        if (nextGuid != 0)
        {
            NextCard = (ShipSystemCard)Game.Catalogue.FetchCard(nextGuid, CardView.ShipSystem);
            IsLoaded.Depend(NextCard);
        }
    }
}
