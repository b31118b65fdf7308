// A whole-number 2D size or position, e.g. a texture's width and height.
public struct Vector2i
{
    public readonly int x;
    public readonly int y;

    public Vector2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2i one
    {
        get { return new Vector2i(1, 1); }
    }
}
