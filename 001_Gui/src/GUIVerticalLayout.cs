using UnityEngine;

/// <summary>
/// Column version of GUIHorizontalLayout: the children are stacked top to bottom in list order,
/// centred horizontally, and the layout takes the height of the column and the widest child.
/// </summary>
public class GUIVerticalLayout : GUIPanel
{
    public GUIVerticalLayout()
        : this(null)
    {
    }

    public GUIVerticalLayout(SmartRect parent) : base(parent)
    {
        Name = "GUIVerticalLayout";
        IsRendered = true;
    }

    public override void AddPanel(GUIPanel panel)
    {
        base.AddPanel(panel);
        MakeValidRect();
    }

    // Puts the panel on top of the column.
    public void PushFront(GUIPanel panel)
    {
        InsertPanel(panel);
        MakeValidRect();
    }

    public override void RemovePanel(GUIPanel panel)
    {
        base.RemovePanel(panel);
        MakeValidRect();
    }

    public override void Clear()
    {
        base.Clear();
        root.Height = 0;
    }

    public void MakeValidRect()
    {
        float width = 0;
        float height = 0;
        foreach (GUIPanel panel in children)
        {
            width = Mathf.Max(width, panel.Width);
            height += panel.Height;
        }
        root.Width = width;
        root.Height = height;

        // Positions are centres relative to the layout's centre: the first child starts at the top
        // edge, -height / 2.
        float top = -height / 2f;
        foreach (GUIPanel panel in children)
        {
            panel.Position = new float2(0, top + panel.Height / 2f);
            top += panel.Height;
        }
    }
}
