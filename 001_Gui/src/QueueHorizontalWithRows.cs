using Gui;
using UnityEngine;

// Lays its rendered children out left to right and starts a new row when the next child would
// not fit in its width.
public class QueueHorizontalWithRows : GuiPanel
{
    public override void AddChild(GuiElementBase ch)
    {
        base.AddChild(ch);
        ForceReposition();
    }

    public override void RemoveChild(GuiElementBase ch)
    {
        base.RemoveChild(ch);
        ForceReposition();
    }

    public override void Reposition()
    {
        base.Reposition();
        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        foreach (GuiElementBase child in Children)
        {
            if (!child.IsRendered)
            {
                continue;
            }
            if (x > 0f && x + child.SizeX > SizeX)
            {
                x = 0f;
                y += rowHeight;
                rowHeight = 0f;
            }
            child.Position = new Vector2(x, y);
            child.Align = Align.UpLeft;
            x += child.SizeX;
            rowHeight = Mathf.Max(rowHeight, child.SizeY);
        }
    }
}
