using UnityEngine;

// Base of the first panel toolkit's plain elements (label, image, button, countdown): a SmartRect,
// a hover state and a draw call.
public class CustomGUIElement
{
    protected SmartRect rect;
    protected bool isOver = false;
    protected bool isRendered = true;

    public bool IsMouseOver
    {
        set { SetIsMouseOver(value); }
    }

    public SmartRect GetRect()
    {
        return rect;
    }

    public virtual void Draw()
    {
    }

    public virtual void RecalculateAbsCoords()
    {
        rect.RecalculateAbsCoords();
    }

    public virtual void SetIsMouseOver(bool newValue)
    {
        isOver = newValue;
    }

    public virtual bool Contains(float2 point)
    {
        return rect.AbsRect.Contains(point.ToV2());
    }
}
