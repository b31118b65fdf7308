using UnityEngine;

// Debug window: enters the room with the typed id (server debug command).
public class DebugSceneRoom : DebugBehaviour<DebugSceneRoom>
{
    private string roomId = string.Empty;

    void Start()
    {
        windowID = DebugConstants.DebugSceneRoom;
        SetSize(250, 100);
    }

    protected override void WindowFunc()
    {
        roomId = GUILayout.TextField(roomId);
        if (GUILayout.Button("Enter room"))
        {
            DebugProtocol.GetProtocol().Command("goto_room", roomId);
        }
    }
}
