// The value is the container's tag byte on the wire (Hold writes 1, Locker 2, Loot 5, Mail 7).
public enum ContainerType : byte
{
    Hold = 1,
    Locker = 2,
    Loot = 5,
    Mail = 7,
    EventShop = 8,
}
