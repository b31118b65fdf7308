/// <summary>
/// Combinable bit flags; All sets the three bits, giving 7.
/// </summary>
[System.Flags]
public enum MapAlignmentFilter
{
    Friendly = 1,
    Hostile = 2,
    Neutral = 4,
    All = Friendly | Hostile | Neutral
}
