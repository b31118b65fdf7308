/// <summary>
/// Holds the shop and the event shop for the whole session, so every level and protocol sees the
/// same lists.
/// </summary>
public class ShopDataProvider : IDataProvider
{
    public const string NAME = "ShopDataProvider";

    public readonly Shop Shop = new Shop();
    public readonly EventShop EventShop = new EventShop();
}
