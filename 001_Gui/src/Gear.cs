// The ship's speed gear; None while no ship is flown.
public enum Gear
{
    None = 0,
    Regular = 1,
    Boost = 2,
}
