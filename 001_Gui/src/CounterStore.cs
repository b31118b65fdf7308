/// <summary>
/// The GUIDs of the counter cards the arena keeps per tier (cast from a counter card's GUID).
/// </summary>
public enum CounterStore : uint
{
    AP1x1Tier1 = 1,
    AP1x1Tier2 = 2,
    AP1x1Tier3 = 3,
    AP3x3MixedTier1 = 4,
    AP3x3MixedTier2 = 5,
    AP3x3MixedTier3 = 6
}
