/// <summary>
/// Galaxy map update carrying a faction sector's outpost points as an int; the unsigned sector id
/// is cast to int for the base class.
/// </summary>
public class SectorOutpostPointsUpdate : GalaxyMapUpdate
{
    public SectorOutpostPointsUpdate(Faction faction, uint sectorId, int outpostPoints)
        : base(GalaxyUpdateType.SectorOutpostPoints, faction, (int)sectorId)
    {
        OutpostPoints = outpostPoints;
    }

    public int OutpostPoints { get; private set; }

    public override string ToString()
    {
        return "[SectorOutpostPointsUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", OutpostPoints:" + OutpostPoints + ")";
    }
}
