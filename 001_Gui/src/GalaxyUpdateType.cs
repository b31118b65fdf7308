/// <summary>
/// Kinds of galaxy update: resource control points, conquest data and per-sector state.
/// </summary>
public enum GalaxyUpdateType
{
    Rcp,
    ConquestPrice,
    ConquestLocation,
    SectorOutpostPoints,
    SectorOutpostState,
    SectorPvPKills,
    SectorMiningShips,
    SectorPlayerSlots,
    SectorBeaconState,
    SectorDynamicMissions,
    SectorJumpTargetTransponders
}
