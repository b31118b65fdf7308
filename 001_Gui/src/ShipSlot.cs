using Paperdolls.PaperdollServerData;

/// <summary>
/// A slot of a hangar ship: a container for one system, whose ability the slot offers with the
/// consumable selected for it.
/// </summary>
public class ShipSlot : ItemList
{
    // The slot's tag on the wire, followed by ship and slot id; ContainerType names only the tags
    // its users name.
    private const ContainerType SlotContainer = (ContainerType)3;

    private class SlotContainerID : IContainerID
    {
        private readonly ushort shipID;
        private readonly ushort slotID;

        public SlotContainerID(ushort shipID, ushort slotID)
        {
            this.shipID = shipID;
            this.slotID = slotID;
        }

        void IProtocolWrite.Write(BgoProtocolWriter w)
        {
            w.Write((byte)SlotContainer);
            w.Write(shipID);
            w.Write(slotID);
        }

        public ContainerType GetContainerType()
        {
            return SlotContainer;
        }
    }

    public readonly HangarShip Ship;
    public readonly ushort ServerID;
    public Flag IsLoaded = new Flag();
    public ObjectStats GameStats;
    // Set when the server revalidated the slot's stats; the ability tooltip clears it once shown.
    public bool UpdatedStats;
    public Action Action;
    private ShipAbility ability;
    private uint consumableGuid;

    public ShipSlot(HangarShip ship, ushort serverID) : base(new SlotContainerID(ship.ServerID, serverID))
    {
        this.Ship = ship;
        this.ServerID = serverID;
    }

    public ShipSystem System
    {
        get { return items.Count > 0 ? items[0] as ShipSystem : null; }
        set
        {
            items.Clear();
            if (value != null)
            {
                items.Add(value);
                value.Container = this;
            }
        }
    }

    // A slot is listed once per ship level it exists at; the lowest of them is where it opens.
    public ShipSlotCard Card
    {
        get
        {
            ShipSlotCard card = null;
            if (Ship.Card != null && Ship.Card.SlotCards != null)
            {
                foreach (ShipSlotCard slot in Ship.Card.SlotCards)
                {
                    if (slot.SlotId == ServerID && (card == null || slot.Level < card.Level))
                    {
                        card = slot;
                    }
                }
            }
            return card;
        }
    }

    public static bool IsWeaponSlot(ShipSlotType slotType)
    {
        return slotType == ShipSlotType.weapon || slotType == ShipSlotType.gun || slotType == ShipSlotType.launcher
            || slotType == ShipSlotType.defensive_weapon || slotType == ShipSlotType.special_weapon;
    }

    public bool IsWeaponTypeSlot
    {
        get { return Card != null && IsWeaponSlot(Card.SystemType); }
    }

    // A slot that opens only at a higher ship level than the ship has.
    public bool Inoperable
    {
        get { return Card != null && Ship.Card != null && Card.Level > Ship.Card.Level; }
    }

    /// <summary>
    /// The ability of the system's first ability card, kept while the system stays the same.
    /// </summary>
    public ShipAbility Ability
    {
        get
        {
            ShipSystem system = System;
            if (system == null || !system.IsLoaded || system.Card.AbilityCards.Length == 0)
            {
                return null;
            }
            ShipAbilityCard card = system.Card.AbilityCards[0];
            if (ability == null || ability.card != card)
            {
                ability = new ShipAbility(this, card);
            }
            ability.consumableGuid = consumableGuid;
            return ability;
        }
    }

    public void SelectConsumable(ItemCountable consumable)
    {
        // The default entry has no consumable and selects none (guid 0).
        consumableGuid = consumable == null ? 0 : consumable.CardGUID;
        PlayerProtocol.GetProtocol().SelectConsumable(Ship.ServerID, consumableGuid, ServerID);
    }

    // Wire order: whether a system is fitted, the system (as ShipSystem.Read lays it out), the
    // GUID of the selected consumable (0 = none), the slot's stats.
    public void Read(BgoProtocolReader r)
    {
        ShipSystem system = null;
        if (r.ReadBoolean())
        {
            system = new ShipSystem();
            system.Load(r);
        }
        System = system;
        consumableGuid = r.ReadGUID();
        GameStats = r.ReadDesc<ObjectStats>();
        IsLoaded = new Flag();
        if (system != null)
        {
            IsLoaded.Depend(system);
        }
        IsLoaded.Set();
        Changed();
    }
}
