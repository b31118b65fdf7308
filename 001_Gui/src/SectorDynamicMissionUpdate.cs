/// <summary>
/// Galaxy map update carrying how many dynamic missions a faction's sector has, as a byte from 0 to
/// 255; the unsigned sector id is cast to int.
/// </summary>
public class SectorDynamicMissionUpdate : GalaxyMapUpdate
{
    public SectorDynamicMissionUpdate(Faction faction, uint sectorId, byte dynamicMissionCount)
        : base(GalaxyUpdateType.SectorDynamicMissions, faction, (int)sectorId)
    {
        DynamicMissionCount = dynamicMissionCount;
    }

    public byte DynamicMissionCount { get; private set; }

    public override string ToString()
    {
        return "[SectorDynamicMissionUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", DynamicMissionCount:" + DynamicMissionCount + ")";
    }
}
