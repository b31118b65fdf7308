public static class JoystickSetup
{
    public static bool Enabled { get; set; }

    // Axis values closer to the rest position than this count as zero.
    public static float DeadZone { get; set; } = 0.2f;

    // Scales every axis value.
    public static float Sensitivity { get; set; } = 1f;

    // Reverses the pitch axis (the turn up and turn down actions).
    public static bool InvertedVertical { get; set; }
}
