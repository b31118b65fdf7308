/*
 * Lays children out in a horizontal row. MakeValidRect runs after every AddPanel, RemovePanel or
 * Gap change. It resizes the layout to fit its children and chains them: the first child is placed
 * relative to the root, and each later child relative to the previous child. Positions act as
 * offsets between centres. GUIHorizontalPlacement uses the same layout but returns false from its
 * mouse down and up handlers.
 */
using UnityEngine;


public class GUIHorizontalLayout : GUIPanel
{
    private float gap;

    public GUIHorizontalLayout()
        : this(null)
    {
        Name = "GUIHorizontalLayout";
    }
    public GUIHorizontalLayout(SmartRect parent) : base(parent) 
    {
        Name = "GUIHorizontalLayout";
        this.IsRendered = true;
    }

	public float Gap
    {
        get { return gap; }
        set 
        {
            gap = value;
            MakeValidRect();
        }
    }

    public override void AddPanel(GUIPanel panel)
    {
        base.AddPanel(panel);
        MakeValidRect();
    }

    public override void RemovePanel(GUIPanel panel)
    {
        base.RemovePanel(panel);
        MakeValidRect();
    }

    public void MakeValidRect()
    {
        float width = 0;
        foreach (GUIPanel panel in children)
        {
            width += panel.Width;
        }

        float height = 0;
        foreach (GUIPanel panel in children)
        {
            height = Mathf.Max(height, panel.Height);
        }
		
		// With no children, the root keeps its old size.
		if (children.Count > 0)
		{
	        // Example: widths 40 and 60 with gap 10 give a root width of 110. The first child sits
	        // at -35 (span -55..-15), and the second at +60 from the first, which is 25 (span
	        // -5..55), leaving a 10-pixel gap.
	        root.Width = width + (children.Count - 1) * gap;
	        root.Height = height;
	
	        // Parents are reassigned on every pass because a removal can change which child comes
	        // first.
	        children[0].Parent = root;
	
	        children[0].Position = new float2(-(root.Width / 2.0f - children[0].Width / 2), 0);
	
	        float2 lastSize = new float2(children[0].Width, 0);
	        SmartRect parent = children[0].SmartRect;
	
	        for (int i = 1; i < children.Count; ++i)
	        {
	            GUIPanel current = children[i];
	            current.Parent = parent;
				current.Position = new float2(lastSize.x / 2.0f + gap + current.Width / 2, 0);
	            parent = children[i].SmartRect;
	            lastSize = new float2(current.Width, 0);
	        }
		}
    }
}

public class GUIHorizontalPlacement : GUIHorizontalLayout
{
    public GUIHorizontalPlacement()
        : base(null)
    {
        Name = "GUIHorizontalPlacement";
    }
    public GUIHorizontalPlacement(SmartRect parent) : base(parent) 
    {
        Name = "GUIHorizontalPlacement";
        this.IsRendered = true;
    }

    /// <summary>
    /// Returning false skips the base panel's mouse handling.
    /// </summary>
    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }
}
