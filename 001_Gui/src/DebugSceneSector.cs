using UnityEngine;

// Debug window: every sector of the galaxy map, a click jumps there (server debug command).
public class DebugSceneSector : DebugBehaviour<DebugSceneSector>
{
    private Vector2 scroll;

    void Start()
    {
        windowID = DebugConstants.DebugSceneSector;
        SetSize(300, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        foreach (SectorDesc sector in Game.Galaxy.GetStars())
        {
            if (GUILayout.Button(sector.Id + " " + sector.Name))
            {
                DebugProtocol.GetProtocol().Command("goto_sector", sector.Id.ToString());
            }
        }
        GUILayout.EndScrollView();
    }
}
