/*
 * Debug window that draws every line of BgoProtocol.DebugMessages in a scroll view on each GUI
 * pass.
 */
using UnityEngine;

// The latest protocol messages the client received, newest last.
public class DebugProtocolView : DebugBehaviour<DebugProtocolView>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugProtocolView;
        SetSize(400, 300);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        foreach (string line in BgoProtocol.DebugMessages)
        {
            GUILayout.Label(line);
        }
        GUILayout.EndScrollView();
    }
}
