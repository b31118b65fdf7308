using Gui;
using UnityEngine;

// Lays its rendered children out left to right in the order they were added; their vertical
// place comes from their own alignment. With ContainerAutoSize it takes the size of the row.
public class QueueHorizontal : GuiPanel
{
    public bool ContainerAutoSize;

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
        float height = 0f;
        foreach (GuiElementBase child in Children)
        {
            if (!child.IsRendered)
            {
                continue;
            }
            child.PositionX = x + child.ElementPadding.Left;
            x += child.ElementWithPaddingSizeX;
            height = Mathf.Max(height, child.ElementWithPaddingSizeY);
        }
        if (ContainerAutoSize)
        {
            Size = new Vector2(x, height);
        }
    }
}
