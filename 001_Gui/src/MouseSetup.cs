using UnityEngine;

public static class MouseSetup
{
    // The engine counts the mouse from the bottom of the screen, the GUI from the top.
    public static float2 MousePositionGui
    {
        get
        {
            Vector3 position = Input.mousePosition;
            return new float2(position.x, Screen.height - position.y);
        }
    }
}
