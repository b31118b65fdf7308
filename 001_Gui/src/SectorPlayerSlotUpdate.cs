/// <summary>
/// Galaxy map update carrying a sector's SectorSlotData, the per-ship and per-faction slot counts,
/// for a faction.
/// </summary>
public class SectorPlayerSlotUpdate : GalaxyMapUpdate
{
    public SectorPlayerSlotUpdate(Faction faction, uint sectorId, SectorSlotData sectorSlotData)
        : base(GalaxyUpdateType.SectorPlayerSlots, faction, (int)sectorId)
    {
        this.SectorSlotData = sectorSlotData;
    }

    public SectorSlotData SectorSlotData { get; private set; }
}
