/// <summary>
/// Level profile for the RoomScene scene, carrying the room card GUID and sector id fixed at
/// construction.
/// </summary>
public class RoomLevelProfile : LevelProfile
{
    private readonly uint cardGuid;
    private readonly uint sectorId;

    public RoomLevelProfile(uint cardGuid, uint sectorId) : base("RoomScene")
    {
        this.cardGuid = cardGuid;
        this.sectorId = sectorId;
    }

    public uint CardGuid
    {
        get { return cardGuid; }
    }

    public uint SectorId
    {
        get { return sectorId; }
    }
}
