// Settings of the 3D system map (SystemMap3DManager and its views).
public static class SystemMap3D
{
    // How the map opens and closes; kept as a byte in the user settings.
    public enum TransitionMode : byte
    {
        Instant,
        Fast,
        Smooth
    }

    // Where the map camera looks from.
    public enum CameraView
    {
        Top,
        Iso
    }
}
