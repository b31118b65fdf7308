using UnityEngine;

// An action bound to one half of a joystick axis. Its magnitude runs from 0 at rest to 1 at the
// end of that half, so two actions on the two halves of an axis make one steering value.
public class JoystickBinding : IInputBinding
{
    private const JoystickButtonCode LAST_AXIS = JoystickButtonCode.Axis6Negative;

    private readonly Action action;
    private readonly JoystickButtonCode trigger;
    private readonly JoystickButtonCode modifier;

    public JoystickBinding(Action action, JoystickButtonCode trigger, JoystickButtonCode modifier)
    {
        this.action = action;
        this.trigger = trigger;
        this.modifier = modifier;
    }

    public Action Action
    {
        get { return action; }
    }

    public InputDevice Device
    {
        get { return InputDevice.Joystick; }
    }

    public JoystickButtonCode Trigger
    {
        get { return trigger; }
    }

    public JoystickButtonCode Modifier
    {
        get { return modifier; }
    }

    public ushort TriggerCode
    {
        get { return (ushort)trigger; }
    }

    public ushort ModifierCode
    {
        get { return (ushort)modifier; }
    }

    public string TriggerAlias
    {
        get { return trigger.ToString(); }
    }

    public string ModifierAlias
    {
        get { return modifier == JoystickButtonCode.None ? string.Empty : modifier.ToString(); }
    }

    public bool IsAxis
    {
        get { return trigger != JoystickButtonCode.None && trigger <= LAST_AXIS; }
    }

    public float ReadMagnitude()
    {
        int code = (int)trigger;
        float value = Input.GetAxis("Joystick Axis " + ((code + 1) / 2));
        return code % 2 == 0 ? Mathf.Max(-value, 0f) : Mathf.Max(value, 0f);
    }
}
