/*
 * Stacks rendered children top to bottom, can size them to the panel's width and the panel to
 * their extent, and tracks one selected child. Adding or removing a child forces a reposition, and
 * removing the selected child can clear the selection first. On repaint, Draw adds delimiter lines
 * in the gaps and a translucent highlight on the selected child.
 */
using System;
using Gui;
using Gui.Core;
using UnityEngine;

// Lays its rendered children out top to bottom, Space apart, optionally with a delimiter line
// between them. It holds the selection of its selectable children.
public class QueueVertical : GuiPanel, ISelectableContainer
{
    public bool ContainerAutoSize;
    public bool AutoSizeChildren;
    public bool RenderDelimiters;
    public bool DrawSelection;
    // Draws the selection inside the selected element instead of around it.
    public bool SelectionCutEdges;
    public bool DeselectWhenRemoved = true;
    public float Space;
    /// <summary>
    /// Height of a delimiter line; when RenderDelimiters is on, each gap between rendered children
    /// grows by this much.
    /// </summary>
    public readonly float delimeterSize = 1f;
    public Action<ISelectable> OnSelectionChanged;

    private ISelectable selected;
    private readonly Color delimiterColor = new Color(1f, 1f, 1f, 0.2f);
    private readonly Color selectionColor = new Color(1f, 1f, 1f, 0.15f);

    public ISelectable Selected
    {
        get { return selected; }
        set
        {
            // Assigning the current value again does nothing, so no deselect, select or change
            // callback fires.
            if (selected == value)
            {
                return;
            }
            if (selected != null)
            {
                // The old selection is told it is deselected before the new one is told it is
                // selected, and the callback comes last.
                selected.OnDeselected();
            }
            selected = value;
            if (selected != null)
            {
                selected.OnSelected();
            }
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(selected);
            }
        }
    }

    public override void AddChild(GuiElementBase ch)
    {
        base.AddChild(ch);
        ForceReposition();
    }

    public override void RemoveChild(GuiElementBase ch)
    {
        // A child that isn't selectable casts to null and matches only an empty selection, where
        // setting null then does nothing.
        if (DeselectWhenRemoved && ch != null && selected == ch as ISelectable)
        {
            Selected = null;
        }
        base.RemoveChild(ch);
        ForceReposition();
    }

    public override void Reposition()
    {
        base.Reposition();
        float y = 0f;
        float width = 0f;
        bool first = true;
        foreach (GuiElementBase child in Children)
        {
            if (!child.IsRendered)
            {
                continue;
            }
            if (!first)
            {
                // Gaps come only between rendered children; with Space 4 and delimiters on, the
                // next child starts 5 below the previous one.
                y += Space + (RenderDelimiters ? delimeterSize : 0f);
            }
            first = false;
            if (AutoSizeChildren)
            {
                // Children take the panel's width before their heights are read for stacking.
                child.SizeX = SizeX;
            }
            child.PositionY = y + child.ElementPadding.Top;
            y += child.ElementWithPaddingSizeY;
            width = Mathf.Max(width, child.ElementWithPaddingSizeX);
        }
        if (ContainerAutoSize)
        {
            // The size becomes the widest child and the total stacked height, gaps included.
            Size = new Vector2(width, y);
        }
    }

    public override void Draw()
    {
        base.Draw();
        // The extra drawing happens only on repaint events, on top of what base.Draw drew.
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }
        GuiElementBase previous = null;
        foreach (GuiElementBase child in Children)
        {
            if (!child.IsRendered)
            {
                continue;
            }
            if (RenderDelimiters && previous != null)
            {
                // The line sits in the middle of the gap: if the previous child ends at 100 and
                // Space is 4, this child starts at 105 and the line spans 102 to 103.
                float lineY = child.Rect.y - Space / 2f - delimeterSize;
                Graphics.DrawTexture(new Rect(Rect.x, lineY, SizeX, delimeterSize), TextureCache.Get(delimiterColor));
            }
            if (DrawSelection && selected != null && child == selected as GuiElementBase)
            {
                // With SelectionCutEdges the highlight is inset by one pixel on every side.
                Rect area = SelectionCutEdges ? new Rect(child.Rect.x + 1f, child.Rect.y + 1f, child.Rect.width - 2f, child.Rect.height - 2f) : child.Rect;
                Graphics.DrawTexture(area, TextureCache.Get(selectionColor));
            }
            previous = child;
        }
    }
}
