// Where a laid-out group of widgets starts: at its top left corner or around its centre.
public enum UIOrigin
{
    TopLeft,
    Centered
}
