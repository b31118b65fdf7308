using System.Collections.Generic;

// What the player is told on dying: who killed him, if known, and where he may respawn.
public class DeathDesc
{
    public SpaceObject Killer;

    public List<RespawnLocationInfo> RespawnLocations = new List<RespawnLocationInfo>();
}
