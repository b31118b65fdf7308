using UnityEngine;

/// <summary>
/// A rect placed by its centre relative to the centre of a parent rect (relative to the screen's
/// top-left corner when there is no parent). The absolute position is kept from the last
/// RecalculateAbsCoords; changing this rect recalculates it, a moved parent needs the call.
/// </summary>
public class SmartRect
{
    // Top-left corner and size in the parent's space, whose origin is the parent's centre.
    private Rect rect;
    private SmartRect parent;
    private float2 absPosition;

    public SmartRect(SmartRect parent) : this(new Rect(), float2.zero, parent)
    {
    }

    public SmartRect(Rect rect, float2 position, SmartRect parent)
    {
        this.rect = rect;
        this.parent = parent;
        Position = position;
    }

    public Rect Rect
    {
        get { return rect; }
        set
        {
            rect = value;
            RecalculateAbsCoords();
        }
    }

    public float2 Position
    {
        get { return new float2(rect.x + rect.width / 2f, rect.y + rect.height / 2f); }
        set
        {
            rect.x = value.x - rect.width / 2f;
            rect.y = value.y - rect.height / 2f;
            RecalculateAbsCoords();
        }
    }

    public float2 Size
    {
        get { return new float2(rect.width, rect.height); }
        set
        {
            float2 center = Position;
            rect.width = value.x;
            rect.height = value.y;
            Position = center;
        }
    }

    public float Width
    {
        get { return rect.width; }
        set { Size = new float2(value, rect.height); }
    }

    public float Height
    {
        get { return rect.height; }
        set { Size = new float2(rect.width, value); }
    }

    public SmartRect Parent
    {
        get { return parent; }
        set
        {
            parent = value;
            RecalculateAbsCoords();
        }
    }

    public float2 AbsPosition
    {
        get { return absPosition; }
    }

    public Rect AbsRect
    {
        get { return new Rect(absPosition.x - rect.width / 2f, absPosition.y - rect.height / 2f, rect.width, rect.height); }
    }

    public void RecalculateAbsCoords()
    {
        absPosition = parent != null ? parent.AbsPosition + Position : Position;
    }
}
