// Where a dead player may come back: a sector, or a carrier (by its player) in that sector; 0 for
// no carrier.
public class RespawnLocationInfo
{
    public RespawnLocationInfo(uint sectorId, uint carrierPlayerId)
    {
        SectorId = sectorId;
        CarrierPlayerId = carrierPlayerId;
    }

    public uint SectorId { get; private set; }
    public uint CarrierPlayerId { get; private set; }
}
