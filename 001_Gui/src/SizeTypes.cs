// How an editor element stretches with its parent: horizontally, vertically or both.
public enum SizeTypes
{
    None,
    HJustified,
    VJustified,
    AllJustified,
}
