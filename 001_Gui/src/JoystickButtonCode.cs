// A joystick input: one half of an axis (as Input names them, "Joystick Axis 1" ...) or a button.
public enum JoystickButtonCode : ushort
{
    None = 0,
    Axis1Positive = 1,
    Axis1Negative = 2,
    Axis2Positive = 3,
    Axis2Negative = 4,
    Axis3Positive = 5,
    Axis3Negative = 6,
    Axis4Positive = 7,
    Axis4Negative = 8,
    Axis5Positive = 9,
    Axis5Negative = 10,
    Axis6Positive = 11,
    Axis6Negative = 12,
    Button0 = 100,
    Button1 = 101,
    Button2 = 102,
    Button3 = 103,
    Button4 = 104,
    Button5 = 105,
    Button6 = 106,
    Button7 = 107
}
