/// <summary>
/// A discount the shop runs for a while on some of its offers.
/// </summary>
abstract class AbstractShopOffer
{
    protected AbstractShopOffer(int percentage, int expiry)
    {
        Discount = new ShopDiscount(percentage, expiry);
    }

    public ShopDiscount Discount { get; private set; }
}
