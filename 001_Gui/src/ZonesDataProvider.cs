/*
 * Holds the one zone list that Zones clears and fills and then hands to views.
 */
using System.Collections.Generic;

public class ZonesDataProvider : IDataProvider
{
    public const string NAME = "ZonesDataProvider";

    private readonly List<ZoneData> zones = new List<ZoneData>();

    public List<ZoneData> Zones
    {
        get { return zones; }
    }

    public bool HasZones
    {
        get { return zones.Count > 0; }
    }
}
