using System;
using System.Collections.Generic;

/// <summary>
/// Server items keyed by their ServerID, kept in step with the server's add and remove replies;
/// every change calls Changed once.
/// </summary>
public class SmartList<T> where T : IServerItem
{
    protected List<T> items;

    public SmartList() : this(new List<T>())
    {
    }

    public SmartList(List<T> items)
    {
        this.items = items;
    }

    public int Count
    {
        get { return items.Count; }
    }

    public T this[int index]
    {
        get { return items[index]; }
    }

    public T GetByID(ushort serverID)
    {
        return items.Find(item => item.ServerID == serverID);
    }

    public T Find(Predicate<T> match)
    {
        return items.Find(match);
    }

    /// <summary>
    /// An item whose ServerID is already listed replaces the listed one in place.
    /// </summary>
    public void _AddItems(IEnumerable<T> newItems)
    {
        foreach (T item in newItems)
        {
            int index = items.FindIndex(listed => listed.ServerID == item.ServerID);
            if (index >= 0)
            {
                items[index] = item;
            }
            else
            {
                items.Add(item);
            }
        }
        Changed();
    }

    public void _RemoveItems(IEnumerable<ushort> serverIDs)
    {
        foreach (ushort serverID in serverIDs)
        {
            items.RemoveAll(item => item.ServerID == serverID);
        }
        Changed();
    }

    public void _Clear()
    {
        items.Clear();
        Changed();
    }

    protected virtual void Changed()
    {
    }
}
