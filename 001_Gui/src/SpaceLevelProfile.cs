/// <summary>
/// Describes a sector level to load: its server id, card GUID, location and zone GUID, fixed when
/// constructed, plus a transition type that can still be set afterwards.
/// </summary>
public class SpaceLevelProfile : LevelProfile
{
    private readonly uint serverId;
    private readonly uint cardGuid;
    private readonly GameLocation location;
    private readonly uint zoneGuid;

    /// <summary>
    /// Passes the fixed scene name "SpaceScene" to the base profile; the four values are stored as
    /// given, without checks.
    /// </summary>
    public SpaceLevelProfile(uint serverId, uint cardGuid, GameLocation location, uint zoneGuid) : base("SpaceScene")
    {
        this.serverId = serverId;
        this.cardGuid = cardGuid;
        this.location = location;
        this.zoneGuid = zoneGuid;
    }

    public uint ServerId
    {
        get { return serverId; }
    }

    public uint CardGuid
    {
        get { return cardGuid; }
    }

    public GameLocation Location
    {
        get { return location; }
    }

    public uint ZoneGuid
    {
        get { return zoneGuid; }
    }

    // Set by the transition that leads here, so the sector's loading screen can show it.
    public TransSceneType TransSceneType { get; set; }
}
