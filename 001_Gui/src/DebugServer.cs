using UnityEngine;

// The game server connection: where it goes, whether it is up, and a way to drop it.
public class DebugServer : DebugBehaviour<DebugServer>
{
    void Start()
    {
        windowID = DebugConstants.DebugServer;
        SetSize(300, 120);
    }

    protected override void WindowFunc()
    {
        Network.ProtocolManager manager = Game.ProtocolManager;
        if (manager == null)
        {
            GUILayout.Label("No game");
            return;
        }
        GUILayout.Label("Host: " + manager.Host);
        GUILayout.Label(manager.IsConnected ? "Connected" : "Not connected");
        if (manager.IsConnected && GUILayout.Button("Disconnect"))
        {
            Game.DoLogout();
        }
    }
}
