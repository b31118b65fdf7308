// Sub-codes shared by the game server's messages.
public static class Protocol
{
    // What a Capability reply does with the capability it names; Expire carries the end date.
    public enum CapabilityMsg : byte
    {
        Disable,
        Enable,
        Expire
    }
}
