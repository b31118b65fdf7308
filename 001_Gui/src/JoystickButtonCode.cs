public enum JoystickButtonCode : ushort
{
    None = 0,
    Axis1 = 1,
    Axis2 = 2,
    Axis3 = 3,
    Axis4 = 4,
    Axis5 = 5,
    Axis6 = 6,
    Button0 = 100,
    Button1 = 101,
    Button2 = 102,
    Button3 = 103,
    Button4 = 104,
    Button5 = 105,
    Button6 = 106,
    Button7 = 107
}
