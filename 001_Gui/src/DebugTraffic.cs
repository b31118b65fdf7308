/*
 * Debug window with the connection state and host, then every recorded protocol message in a
 * scroll view. Both are read again on each GUI pass.
 */
using UnityEngine;

public class DebugTraffic : DebugBehaviour<DebugTraffic>
{
    private Vector2 scroll;

    private void Start()
    {
        windowID = DebugConstants.DebugTraffic;
        SetSize(400, 300);
    }

    protected override void WindowFunc()
    {
        Network.ProtocolManager manager = Game.ProtocolManager;
        GUILayout.Label(manager != null && manager.IsConnected ? "Connected to " + manager.Host : "Not connected");
        scroll = GUILayout.BeginScrollView(scroll);
        foreach (string message in BgoProtocol.DebugMessages)
        {
            GUILayout.Label(message);
        }
        GUILayout.EndScrollView();
    }
}
