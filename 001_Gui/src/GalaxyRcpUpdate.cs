/// <summary>
/// Rcp galaxy map update holding a faction's float Rcp value; it is not bound to a sector, so
/// SectorId is always -1.
/// </summary>
public class GalaxyRcpUpdate : GalaxyMapUpdate
{
    public GalaxyRcpUpdate(Faction faction, float rcp)
        : base(GalaxyUpdateType.Rcp, faction, -1)
    {
        Rcp = rcp;
    }

    public float Rcp { get; private set; }

    public override string ToString()
    {
        return "[GalaxyRcpUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ", Rcp:" + Rcp + ")";
    }
}
