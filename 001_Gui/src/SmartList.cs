using System;
using System.Collections;
using System.Collections.Generic;

// Server items keyed by their ServerID, kept in step with the server's add and remove replies;
// every change calls Changed once.
public class SmartList<T> : IEnumerable<T> where T : IServerItem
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

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public T GetByID(ushort serverID)
    {
        return items.Find(item => item.ServerID == serverID);
    }

    public T Find(Predicate<T> match)
    {
        return items.Find(match);
    }

    // An item whose ServerID is already listed replaces the listed one in place.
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
