using System;
using System.Collections.Generic;

/// <summary>
/// The galaxy map: every star (sector) keyed by sector id.
/// </summary>
public class GalaxyMapCard : Card
{
    public Dictionary<uint, MapStarDesc> Stars = new Dictionary<uint, MapStarDesc>();

    public GalaxyMapCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: a length, then per star its sector id and the star as MapStarDesc reads it.
    public override void Read(BgoProtocolReader r)
    {
        Stars = new Dictionary<uint, MapStarDesc>();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            uint sectorId = r.ReadUInt32();
            Stars[sectorId] = r.ReadDesc<MapStarDesc>();
        }
    }
}
