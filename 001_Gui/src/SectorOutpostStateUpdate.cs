/// <summary>
/// Galaxy map update carrying a float outpost state for a faction's sector; the unsigned sector id
/// is cast to int for the base.
/// </summary>
public class SectorOutpostStateUpdate : GalaxyMapUpdate
{
    public SectorOutpostStateUpdate(Faction faction, uint sectorId, float state)
        : base(GalaxyUpdateType.SectorOutpostState, faction, (int)sectorId)
    {
        State = state;
    }

    public float State { get; private set; }

    public override string ToString()
    {
        return "[SectorOutpostStateUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", State:" + State + ")";
    }
}
