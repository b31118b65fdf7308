/// <summary>
/// Galaxy map update carrying a faction sector's PvP kill count; the unsigned sector id is cast to
/// int for the base.
/// </summary>
public class SectorPvPKillUpdate : GalaxyMapUpdate
{
    public SectorPvPKillUpdate(Faction faction, uint sectorId, int kills)
        : base(GalaxyUpdateType.SectorPvPKills, faction, (int)sectorId)
    {
        Kills = kills;
    }

    public int Kills { get; private set; }

    public override string ToString()
    {
        return "[SectorPvPKillUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", Kills:" + Kills + ")";
    }
}
