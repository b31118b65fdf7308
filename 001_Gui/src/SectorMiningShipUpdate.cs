/// <summary>
/// Galaxy map update carrying a faction sector's mining ship count; the unsigned sector id is cast
/// to int, and ToString includes the count.
/// </summary>
public class SectorMiningShipUpdate : GalaxyMapUpdate
{
    public SectorMiningShipUpdate(Faction faction, uint sectorId, int miningShipCount)
        : base(GalaxyUpdateType.SectorMiningShips, faction, (int)sectorId)
    {
        MiningShipCount = miningShipCount;
    }

    public int MiningShipCount { get; private set; }

    public override string ToString()
    {
        return "[SectorMiningShipUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", MiningShipCount:" + MiningShipCount + ")";
    }
}
