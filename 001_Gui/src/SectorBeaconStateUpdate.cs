public class SectorBeaconStateUpdate : GalaxyMapUpdate
{
    /// <summary>
    /// Galaxy map update carrying a float beacon state for a faction's sector; the unsigned sector
    /// id is cast to int for the base.
    /// </summary>
    public SectorBeaconStateUpdate(Faction faction, uint sectorId, float state)
        : base(GalaxyUpdateType.SectorBeaconState, faction, (int)sectorId)
    {
        State = state;
    }

    public float State { get; private set; }

    public override string ToString()
    {
        return "[SectorBeaconStateUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", State:" + State + ")";
    }
}
