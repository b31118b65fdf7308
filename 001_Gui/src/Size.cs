// The width and height a text or element needs.
public class Size
{
    public Size(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    public readonly float width;

    public readonly float height;
}
