/*
 * Debug window that scans every object in the current level's registry on each GUI pass and lists
 * the SectorEvent instances with their id and position. Outside a level it shows a notice and
 * returns before the scroll view opens.
 */
using UnityEngine;

// Debug window: the sector events of the current sector and where they are.
public class DebugSectorEvents : DebugBehaviour<DebugSectorEvents>
{
    private Vector2 scroll;

    void Start()
    {
        windowID = DebugConstants.DebugSectorEvents;
        SetSize(300, 300);
    }

    protected override void WindowFunc()
    {
        SpaceLevel level = SpaceLevel.GetLevel();
        if (level == null)
        {
            GUILayout.Label("Not in a sector");
            return;
        }
        scroll = GUILayout.BeginScrollView(scroll);
        foreach (SpaceObject spaceObject in level.GetObjectRegistry().GetAll())
        {
            if (spaceObject is SectorEvent)
            {
                GUILayout.Label(spaceObject.ObjectID + " at " + spaceObject.Position);
            }
        }
        GUILayout.EndScrollView();
    }
}
