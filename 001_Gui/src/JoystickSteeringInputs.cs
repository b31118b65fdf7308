/*
 * Keeps the latest magnitude of each joystick steering action in a dictionary and combines the
 * opposite halves into signed axes. Callers check an action with ActionIsJoystickInput, store it
 * through UpdateInputValue, then read JoystickXyzInputsConditioned or GetStrafeInputs. Both of
 * those pass each axis through the same dead zone and clamp.
 */
using System.Collections.Generic;
using UnityEngine;

// The last value of each joystick steering action: turning (pitch, yaw, roll) and strafing.
public class JoystickSteeringInputs
{
    /// <summary>
    /// Only actions that were stored have entries; a missing action reads as zero.
    /// </summary>
    private readonly Dictionary<Action, float> magnitudes = new Dictionary<Action, float>();

    public static bool ActionIsJoystickInput(Action action)
    {
        switch (action)
        {
            case Action.JoystickTurnLeft:
            case Action.JoystickTurnRight:
            case Action.JoystickTurnUp:
            case Action.JoystickTurnDown:
            case Action.JoystickRollLeft:
            case Action.JoystickRollRight:
            case Action.JoystickStrafeLeft:
            case Action.JoystickStrafeRight:
            case Action.JoystickStrafeUp:
            case Action.JoystickStrafeDown:
                return true;
            default:
                return false;
        }
    }

    public void UpdateInputValue(Action action, float magnitude)
    {
        // Values are stored exactly as given, and the dead zone and clamp apply only when an axis
        // is read.
        magnitudes[action] = magnitude;
    }

    public float GetActionMagnitude(Action action)
    {
        float magnitude;
        // When the action is absent, TryGetValue leaves magnitude at 0, so unseen actions count as
        // idle.
        magnitudes.TryGetValue(action, out magnitude);
        return magnitude;
    }

    // Pitch (x, up positive), yaw (y, right positive) and roll (z, right positive), each cut to
    // zero inside the dead zone and kept within -1..1.
    public Vector3 JoystickXyzInputsConditioned
    {
        get
        {
            return new Vector3(
                Condition(Axis(Action.JoystickTurnDown, Action.JoystickTurnUp)),
                Condition(Axis(Action.JoystickTurnLeft, Action.JoystickTurnRight)),
                Condition(Axis(Action.JoystickRollLeft, Action.JoystickRollRight)));
        }
    }

    public Vector2 GetStrafeInputs()
    {
        return new Vector2(
            Condition(Axis(Action.JoystickStrafeLeft, Action.JoystickStrafeRight)),
            Condition(Axis(Action.JoystickStrafeDown, Action.JoystickStrafeUp)));
    }

    private float Axis(Action negative, Action positive)
    {
        // Example: TurnLeft 0.2 and TurnRight 0.9 give 0.7.
        return GetActionMagnitude(positive) - GetActionMagnitude(negative);
    }

    private static float Condition(float value)
    {
        // The dead zone applies to the combined axis, not to each half. With DeadZone 0.2, 0.15
        // becomes 0, 0.5 stays 0.5 and 1.4 is clamped to 1.
        return Mathf.Abs(value) < JoystickSetup.DeadZone ? 0f : Mathf.Clamp(value, -1f, 1f);
    }
}
