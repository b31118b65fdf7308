/// <summary>
/// The ship's speed gear; None while no ship is flown.
/// </summary>
public enum Gear : byte
{
    None = 0,
    Regular = 1,
    Boost = 2,
}
