/*
 * Keeps the latest magnitude of each of the four joystick look actions and turns them into one
 * look vector. Callers check an action with ActionIsJoystickLookInput, store it with
 * UpdateInputValue, then read GetLookInputs.
 */
using UnityEngine;

// The last value of each joystick look axis: left/right and up/down, each as the difference of
// its two half-axis actions.
public class JoystickLookAroundInputs
{
    private float left;
    private float right;
    private float up;
    private float down;

    public static bool ActionIsJoystickLookInput(Action action)
    {
        return action == Action.JoystickLookLeft || action == Action.JoystickLookRight
            || action == Action.JoystickLookUp || action == Action.JoystickLookDown;
    }

    public void UpdateInputValue(Action action, float magnitude)
    {
        // Any other action falls through the switch and is ignored.
        switch (action)
        {
            case Action.JoystickLookLeft:
                left = magnitude;
                break;
            case Action.JoystickLookRight:
                right = magnitude;
                break;
            case Action.JoystickLookUp:
                up = magnitude;
                break;
            case Action.JoystickLookDown:
                down = magnitude;
                break;
        }
    }

    public Vector2 GetLookInputs()
    {
        // Example: left 0.3 and right 0.8 give x = 0.5. Nothing here applies a dead zone or a
        // clamp.
        return new Vector2(right - left, up - down);
    }
}
