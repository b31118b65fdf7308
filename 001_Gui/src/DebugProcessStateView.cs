/*
 * Debug window that shows the game's process flags and connection state, redrawn on each GUI pass.
 */
using UnityEngine;

public class DebugProcessStateView : DebugBehaviour<DebugProcessStateView>
{
    private void Start()
    {
        windowID = DebugConstants.DebugProcessStateView;
        SetSize(260, 140);
    }

    protected override void WindowFunc()
    {
        GUILayout.Label("Loading level: " + Game.IsLoadingLevel);
        GUILayout.Label("Quitting: " + Game.IsQuitting);
        GUILayout.Label("Level started: " + (bool)Game.IsGameLevelStarted);
        GUILayout.Label("Connected: " + (Game.ProtocolManager != null && Game.ProtocolManager.IsConnected));
        // Shows a dash instead of the server clock while Game.Instance is null; the time is
        // formatted as 24-hour HH:mm:ss.
        GUILayout.Label("Server time: " + (Game.Instance != null ? Game.TimeSync.ServerDateTime.ToString("HH:mm:ss") : "-"));
    }
}
