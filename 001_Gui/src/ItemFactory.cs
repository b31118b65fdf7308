using System;
using System.Collections.Generic;

/// <summary>
/// Reads items off the wire: a kind byte, then the item as its class reads itself.
/// </summary>
public static class ItemFactory
{
    private enum ItemKind : byte
    {
        Countable = 1,
        System = 2,
        StarterKit = 3,
        Ship = 4
    }

    public static ShipItem ReadItem(BgoProtocolReader r)
    {
        ShipItem item;
        ItemKind kind = (ItemKind)r.ReadByte();
        switch (kind)
        {
            case ItemKind.Countable:
                item = new ItemCountable();
                break;
            case ItemKind.System:
                item = new ShipSystem();
                break;
            case ItemKind.StarterKit:
                item = new StarterKit();
                break;
            case ItemKind.Ship:
                item = new ItemShip();
                break;
            default:
                throw new Exception("Unknown item kind: " + kind);
        }
        item.Load(r);
        return item;
    }

    // A length, then that many items.
    public static List<T> ReadList<T>(BgoProtocolReader r) where T : ShipItem
    {
        int count = r.ReadLength();
        List<T> list = new List<T>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add((T)ReadItem(r));
        }
        return list;
    }

    // The list's own container id stays unset: its items go on into a real container.
    public static ItemList ReadItemList(BgoProtocolReader r)
    {
        ItemList list = new ItemList(null);
        list._AddItems(ReadList<ShipItem>(r));
        return list;
    }
}
