/// <summary>
/// The two directions of a jump: arriving or leaving.
/// </summary>
public enum JumpType
{
    JumpIn,
    JumpOut
}
