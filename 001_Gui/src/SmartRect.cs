using UnityEngine;

// The rect of the panel GUI. Position is the centre, relative to the parent's centre (to the screen
// for a root). The absolute values are cached; any change to any rect makes every cache stale, and
// a stale one is rebuilt from the parent chain when it is read.
public class SmartRect
{
    private static int layoutVersion;

    private SmartRect parent;
    private float2 position;
    private float2 size;
    private float2 absPosition;
    private Rect absRect;
    private int cachedVersion = -1;

    public SmartRect(SmartRect parent)
        : this(new Rect(), float2.zero, parent)
    {
    }

    public SmartRect(Rect rect, float2 position)
        : this(rect, position, null)
    {
    }

    public SmartRect(Rect rect, float2 position, SmartRect parent)
    {
        this.parent = parent;
        this.position = position;
        size = new float2(rect.width, rect.height);
        layoutVersion++;
    }

    public SmartRect Parent
    {
        get { return parent; }
        set
        {
            parent = value;
            layoutVersion++;
        }
    }

    public float2 Position
    {
        get { return position; }
        set
        {
            position = value;
            layoutVersion++;
        }
    }

    public float2 Size
    {
        get { return size; }
        set
        {
            size = value;
            layoutVersion++;
        }
    }

    public float Width
    {
        get { return size.x; }
        set { Size = new float2(value, size.y); }
    }

    public float Height
    {
        get { return size.y; }
        set { Size = new float2(size.x, value); }
    }

    // The local rect: its corner is the top left relative to the parent's centre, so changing the
    // width through it keeps the left edge in place.
    public Rect Rect
    {
        get { return new Rect(position.x - size.x / 2f, position.y - size.y / 2f, size.x, size.y); }
        set
        {
            size = new float2(value.width, value.height);
            position = new float2(value.x + value.width / 2f, value.y + value.height / 2f);
            layoutVersion++;
        }
    }

    public float2 AbsPosition
    {
        get
        {
            if (cachedVersion != layoutVersion)
            {
                RecalculateAbsCoords();
            }
            return absPosition;
        }
    }

    public Rect AbsRect
    {
        get
        {
            if (cachedVersion != layoutVersion)
            {
                RecalculateAbsCoords();
            }
            return absRect;
        }
    }

    public void RecalculateAbsCoords()
    {
        absPosition = parent == null ? position : parent.AbsPosition + position;
        absRect = new Rect(absPosition.x - size.x / 2f, absPosition.y - size.y / 2f, size.x, size.y);
        cachedVersion = layoutVersion;
    }
}
