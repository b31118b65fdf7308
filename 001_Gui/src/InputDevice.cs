using System;

// Flags, so that a KeyboardMouse binding answers a query for the keyboard or the mouse alone.
[Flags]
public enum InputDevice : byte
{
    Keyboard = 1,
    Mouse = 2,
    KeyboardMouse = Keyboard | Mouse,
    Joystick = 4
}
