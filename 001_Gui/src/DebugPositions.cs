/*
 * Debug window with the main camera's world position and the player ship's position and Euler
 * rotation. Each line is left out when its source is missing.
 */
using UnityEngine;

public class DebugPositions : DebugBehaviour<DebugPositions>
{
    private void Start()
    {
        windowID = DebugConstants.DebugPositions;
        SetSize(300, 120);
    }

    protected override void WindowFunc()
    {
        if (Camera.main != null)
        {
            GUILayout.Label("Camera: " + Camera.main.transform.position);
        }
        SpaceLevel level = SpaceLevel.GetLevel();
        if (level != null && level.PlayerShip != null)
        {
            GUILayout.Label("Ship: " + level.PlayerShip.Position);
            GUILayout.Label("Rotation: " + level.PlayerShip.Rotation.eulerAngles);
        }
    }
}
