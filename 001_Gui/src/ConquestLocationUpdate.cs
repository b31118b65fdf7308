/*
 * Galaxy map update of type ConquestLocation that pairs a faction and sector id with an expiry
 * time; NO_CONQUEST equals the base's default sector id of -1.
 */
using System;

public class ConquestLocationUpdate : GalaxyMapUpdate
{
    public const int NO_CONQUEST = -1;

    public ConquestLocationUpdate(Faction faction, int sectorId, DateTime expireTime)
        : base(GalaxyUpdateType.ConquestLocation, faction, sectorId)
    {
        ExpireTime = expireTime;
    }

    public DateTime ExpireTime { get; private set; }

    public override string ToString()
    {
        return "[ConquestLocationUpdate] (Faction: " + Faction + ", SectorId: " + SectorId + ")";
    }
}
