/// <summary>
/// ConquestPrice galaxy map update holding a faction's unsigned price; it is not tied to one
/// sector, so SectorId is always -1.
/// </summary>
public class ConquestPriceUpdate : GalaxyMapUpdate
{
    public ConquestPriceUpdate(Faction faction, uint price)
        : base(GalaxyUpdateType.ConquestPrice, faction, -1)
    {
        Price = price;
    }

    public uint Price { get; private set; }

    public override string ToString()
    {
        return "[ConquestPriceUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", Price:" + Price + ")";
    }
}
