// Read as one byte; a capability the server restricts until a given time.
public enum Capability : byte
{
    Undock = 1,
}
