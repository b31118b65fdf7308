using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Items held in one container (hold, locker, shop, loot, mail, a ship slot), keyed by the server
/// id of each entry. The server sends additions and removals; moves go back to it as requests.
/// </summary>
public class ItemList : IEnumerable<ShipItem>
{
    protected List<ShipItem> items = new List<ShipItem>();
    private readonly IContainerID containerID;
    private readonly HashSet<ushort> autoUsed = new HashSet<ushort>();

    public ItemList(IContainerID containerID)
    {
        this.containerID = containerID;
    }

    public IContainerID ContainerID
    {
        get { return containerID; }
    }

    public int Count
    {
        get { return items.Count; }
    }

    public ShipItem this[int index]
    {
        get { return items[index]; }
    }

    public IEnumerator<ShipItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // Server ids of entries that left are free again, so a new stack under one is used again too.
    protected virtual void Changed()
    {
        autoUsed.RemoveWhere(id => !items.Exists(item => item.ServerID == id));
    }

    /// <summary>
    /// An entry with a server id already held replaces the old one (e.g. a stack whose count
    /// changed).
    /// </summary>
    public void _AddItems(IEnumerable<ShipItem> newItems)
    {
        foreach (ShipItem item in new List<ShipItem>(newItems))
        {
            int index = items.FindIndex(old => old.ServerID == item.ServerID);
            if (index >= 0)
            {
                items[index] = item;
            }
            else
            {
                items.Add(item);
            }
            item.Container = this;
        }
        Changed();
    }

    public void _RemoveItems(List<ushort> serverIDs)
    {
        items.RemoveAll(item => serverIDs.Contains(item.ServerID));
        Changed();
    }

    public void _Clear()
    {
        items.Clear();
        Changed();
    }

    public ShipItem GetByID(ushort serverID)
    {
        return items.Find(item => item.ServerID == serverID);
    }

    public ShipItem GetByGUID(uint cardGUID)
    {
        return items.Find(item => item.CardGUID == cardGUID);
    }

    /// <summary>
    /// Sums every stack of the card; a non-countable item counts as one.
    /// </summary>
    public uint GetCountByGUID(uint cardGUID)
    {
        uint count = 0;
        foreach (ShipItem item in items)
        {
            if (item.CardGUID == cardGUID)
            {
                ItemCountable countable = item as ItemCountable;
                count += countable != null ? countable.Count : 1u;
            }
        }
        return count;
    }

    public uint Cubits
    {
        get { return GetCountByGUID((uint)ResourceType.Cubits); }
    }

    public uint Tylium
    {
        get { return GetCountByGUID((uint)ResourceType.Tylium); }
    }

    public uint Titanium
    {
        get { return GetCountByGUID((uint)ResourceType.Titanium); }
    }

    public uint Token
    {
        get { return GetCountByGUID((uint)ResourceType.Token); }
    }

    public uint Water
    {
        get { return GetCountByGUID((uint)ResourceType.Water); }
    }

    /// <summary>
    /// Stacks an ability can load: countable items that are no resource.
    /// </summary>
    public ItemList Consumables
    {
        get { return Filter(item => item is ItemCountable && !((ItemCountable)item).IsResource); }
    }

    public void MoveAll(ItemList to)
    {
        PlayerProtocol.GetProtocol().MoveAll(containerID, to.ContainerID);
    }

    /// <summary>
    /// Uses every stack whose card says it is used as soon as it arrives, once per entry.
    /// </summary>
    protected void AutoUse()
    {
        foreach (ShipItem item in items)
        {
            ItemCountable countable = item as ItemCountable;
            if (countable == null || autoUsed.Contains(countable.ServerID))
            {
                continue;
            }
            countable.IsLoaded.AddHandler(() =>
            {
                if (countable.Card.AutoUse && countable.Container == this && autoUsed.Add(countable.ServerID))
                {
                    countable.Use();
                }
            });
        }
    }

    // A filtered list keeps this container's id, so moves out of it still name this container.
    public ItemList Filter(Predicate<ShipItem> match)
    {
        ItemList list = new ItemList(containerID);
        list.items = items.FindAll(match);
        return list;
    }

    public ItemList FilterByTier(byte tier)
    {
        return Filter(item =>
        {
            ShipSystem system = item as ShipSystem;
            if (system != null)
            {
                return system.Card.Tier == tier;
            }
            ItemCountable countable = item as ItemCountable;
            return countable == null || countable.Card.Tier == 0 || countable.Card.Tier == tier;
        });
    }

    public ItemList FilterStarterKits()
    {
        return Filter(item => !(item is StarterKit));
    }

    public ItemList FilterSystemsByShipRestrictions(uint shipObjectKey, List<ShipRole> shipRoles)
    {
        return Filter(item => !(item is ShipSystem) || ((ShipSystem)item).MeetsShipRestrictions(shipObjectKey, shipRoles));
    }

    public ItemList FilterBySlotType(ShipSlotType slotType)
    {
        return Filter(item => item is ShipSystem && ((ShipSystem)item).Card.SlotType == slotType);
    }
}
