/*
 * Debug window that lists, each GUI pass, the current sector's server id and location, its zone
 * and the player's position, or only a notice when there is no space level.
 */
using UnityEngine;

// Debug window: what the client knows about the sector it is in.
public class DebugSectorInfo : DebugBehaviour<DebugSectorInfo>
{
    void Start()
    {
        windowID = DebugConstants.DebugSectorInfo;
        SetSize(300, 150);
    }

    protected override void WindowFunc()
    {
        SpaceLevel level = SpaceLevel.GetLevel();
        // The level's fields are read only after this null check.
        if (level == null)
        {
            GUILayout.Label("Not in a sector");
            return;
        }
        GUILayout.Label("Sector: " + level.ServerID + " (" + level.Location + ")");
        GUILayout.Label("Zone: " + level.ZoneGuid);
        GUILayout.Label("Player: " + level.GetPlayerPosition());
    }
}
