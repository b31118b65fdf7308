/// <summary>
/// Whether a key is currently pressed or released.
/// </summary>
public enum KeyState
{
    Up,
    Down,
}
