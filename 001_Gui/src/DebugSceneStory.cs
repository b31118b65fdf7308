using UnityEngine;

// Debug window: starts the story mission with the typed id (server debug command).
public class DebugSceneStory : DebugBehaviour<DebugSceneStory>
{
    private string missionId = string.Empty;

    void Start()
    {
        windowID = DebugConstants.DebugSceneStory;
        SetSize(250, 100);
    }

    protected override void WindowFunc()
    {
        missionId = GUILayout.TextField(missionId);
        if (GUILayout.Button("Start story mission"))
        {
            DebugProtocol.GetProtocol().Command("goto_story", missionId);
        }
    }
}
