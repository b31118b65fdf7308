namespace HellDorado.Core
{
    // What the shop takes as payment; each value is the GUID of the resource card it is counted in,
    // so it converts to and from ResourceType.
    public enum Currency : uint
    {
        Cubits = ResourceType.Cubits,
        Tylium = ResourceType.Tylium,
        Titanium = ResourceType.Titanium,
        Token = ResourceType.Token,
        TuningKit = ResourceType.TuningKit
    }
}
