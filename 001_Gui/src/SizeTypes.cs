/// <summary>
/// How an editor element stretches with its parent: horizontally, vertically or both.
/// </summary>
public enum SizeTypes
{
    None,
    HJustified,
    VJustified,
    AllJustified,
}
