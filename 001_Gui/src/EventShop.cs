/// <summary>
/// Item list for the event shop, identified by a container id that reports and writes the EventShop
/// type; RequestItems asks ShopProtocol for the items.
/// </summary>
public class EventShop : ItemList
{
    public EventShop() : base(new EventShopContainerId())
    {
    }

    public void RequestItems()
    {
        ShopProtocol.GetProtocol().RequestEventShopItems();
    }
}

public class EventShopContainerId : IContainerID, IProtocolWrite
{
    void IProtocolWrite.Write(BgoProtocolWriter w)
    {
        w.Write((byte)ContainerType.EventShop);
    }

    public ContainerType GetContainerType()
    {
        return ContainerType.EventShop;
    }
}
