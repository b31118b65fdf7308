/// <summary>
/// Base for galaxy map updates holding a type tag, a faction and a sector id, set only in the
/// constructor; the sector id defaults to -1.
/// </summary>
public abstract class GalaxyMapUpdate
{
    public GalaxyMapUpdate(GalaxyUpdateType updateType, Faction faction, int sectorId = -1)
    {
        this.UpdateType = updateType;
        this.Faction = faction;
        this.SectorId = sectorId;
    }

    public GalaxyUpdateType UpdateType { get; private set; }
    public Faction Faction { get; private set; }
    public int SectorId { get; private set; }
}
