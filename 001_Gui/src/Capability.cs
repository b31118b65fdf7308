/// <summary>
/// Read as one byte; a capability the server restricts until a given time.
/// </summary>
public enum Capability : byte
{
    Undock = 1,
}
