using UnityEngine;

// Empty space kept around an element (or the unstretched border of a nine-sliced image). As a Rect
// it is packed as x = left, y = top, width = right, height = bottom.
public class GuiElementPadding
{
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;

    public GuiElementPadding()
    {
    }

    public GuiElementPadding(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public GuiElementPadding(Rect rect)
        : this(rect.x, rect.y, rect.width, rect.height)
    {
    }

    public GuiElementPadding(GuiElementPadding copy)
        : this(copy.Left, copy.Top, copy.Right, copy.Bottom)
    {
    }

    public Vector2 TopLeft
    {
        get { return new Vector2(Left, Top); }
    }

    public Vector2 BottomRight
    {
        get { return new Vector2(Right, Bottom); }
    }

    public static implicit operator GuiElementPadding(Rect rect)
    {
        return new GuiElementPadding(rect);
    }

    public static implicit operator Rect(GuiElementPadding padding)
    {
        return new Rect(padding.Left, padding.Top, padding.Right, padding.Bottom);
    }
}
