using System;

/// <summary>
/// One entry of an item container: its server id there and the card it stands for. Moving it
/// sends the request; the server answers with the changed containers.
/// </summary>
public abstract class ShipItem : GameItemCard
{
    public ushort ServerID;
    public ItemList Container;

    protected ShipItem() : base(0)
    {
    }

    public void MoveTo(ItemList to)
    {
        MoveTo(to, DefaultMoveCount);
    }

    public void MoveTo(ItemList to, uint count)
    {
        MoveTo(to, count, false);
    }

    public void MoveTo(ItemList to, uint count, bool equip)
    {
        PlayerProtocol.GetProtocol().MoveItem(Container.ContainerID, to.ContainerID, ServerID, count, equip);
    }

    protected virtual uint DefaultMoveCount
    {
        get { return 1; }
    }

    // Wire order: ServerID, card GUID, then what the subclass adds. The GUI and price cards share
    // the item's card GUID.
    public override void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt16();
        CardGUID = r.ReadGUID();
        FetchItemCards();
    }
}
