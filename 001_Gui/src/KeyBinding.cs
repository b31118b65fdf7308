/*
 * An immutable key or mouse binding that turns its KeyCodes into the numeric codes and display
 * labels used elsewhere. IsModifierHeld asks Unity for the modifier's state at the moment it is
 * read.
 */
using UnityEngine;

// An action bound to a key or mouse button, optionally pressed together with a modifier key.
public class KeyBinding : IInputBinding
{
    private readonly Action action;
    private readonly KeyCode trigger;
    private readonly KeyCode modifier;

    public KeyBinding(Action action, KeyCode trigger, KeyCode modifier)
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
        get { return InputDevice.KeyboardMouse; }
    }

    public KeyCode Trigger
    {
        get { return trigger; }
    }

    public KeyCode Modifier
    {
        get { return modifier; }
    }

    /// <summary>
    /// The KeyCode value cast to ushort; ModifierCode does the same for the modifier.
    /// </summary>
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
        get { return KeyAlias(trigger); }
    }

    public string ModifierAlias
    {
        get { return KeyAlias(modifier); }
    }

    // E.g. "CTRL + G", or "G" without a modifier.
    public string BindingAlias
    {
        get { return modifier == KeyCode.None ? TriggerAlias : ModifierAlias + " + " + TriggerAlias; }
    }

    public bool IsModifierHeld
    {
        // With no modifier this is always true. Otherwise only the exact modifier key counts: a
        // binding on LeftControl is not met by RightControl, even though both show as "CTRL".
        get { return modifier == KeyCode.None || Input.GetKey(modifier); }
    }

    private static string KeyAlias(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.None:
                // An empty label for None lets BindingAlias show the trigger alone.
                return string.Empty;
            case KeyCode.LeftShift:
            case KeyCode.RightShift:
                return "SHIFT";
            case KeyCode.LeftControl:
            case KeyCode.RightControl:
                return "CTRL";
            case KeyCode.LeftAlt:
            case KeyCode.RightAlt:
                return "ALT";
        }
        string name = key.ToString();
        // Alpha1 reads as "1", Keypad1 as "NUM1".
        if (name.StartsWith("Alpha"))
        {
            // "Alpha" is five characters, so Alpha7 becomes "7".
            return name.Substring(5);
        }
        if (name.StartsWith("Keypad"))
        {
            // "Keypad" is six characters. The rest is not upper-cased, so KeypadEnter becomes
            // "NUMEnter".
            return "NUM" + name.Substring(6);
        }
        // Any other key uses its enum name in capitals, e.g. Space becomes "SPACE" and Mouse0
        // becomes "MOUSE0".
        return name.ToUpperInvariant();
    }
}
