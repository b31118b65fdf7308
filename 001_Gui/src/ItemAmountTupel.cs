/// <summary>
/// An item and how many of it to buy, as the event shop's buy message carries it.
/// </summary>
public class ItemAmountTupel
{
    public ItemAmountTupel(ShipItem item, uint amount)
    {
        Item = item;
        Amount = amount;
    }

    public ShipItem Item { get; private set; }

    public uint Amount { get; private set; }
}
