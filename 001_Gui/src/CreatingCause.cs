// How a space object came into the sector (one byte): None for objects already there.
public enum CreatingCause : byte
{
    None = 0,
    Default = 1,
    JumpIn = 2,
}
