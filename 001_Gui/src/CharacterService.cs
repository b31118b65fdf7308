// A paid change to the character (faction switch, name change) with its prices, its cooldown in
// seconds and whether the black-market price applies.
public class CharacterService
{
    public CharacterService(CharacterServiceId id, long price, long marketPrice, int cooldown, bool blackMarket)
    {
        Id = id;
        Price = price;
        MarketPrice = marketPrice;
        Cooldown = cooldown;
        BlackMarket = blackMarket;
    }

    public CharacterServiceId Id { get; private set; }

    public long Price { get; private set; }

    public long MarketPrice { get; private set; }

    public int Cooldown { get; private set; }

    public bool BlackMarket { get; private set; }
}
