/// <summary>
/// Arena match formats numbered 1 to 4, with no member for zero.
/// </summary>
public enum ArenaType
{
    Arena1vs1 = 1,
    Arena3vs3 = 2,
    Arena3vs3Mixed = 3,
    Duel1vs1 = 4
}
