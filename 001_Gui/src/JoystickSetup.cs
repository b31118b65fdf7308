public static class JoystickSetup
{
    public static bool Enabled { get; set; }

    // Axis values closer to the rest position than this count as zero.
    public static float DeadZone
    {
        get { return 0.2f; }
    }
}
