using UnityEngine;

/// <summary>
/// Scroll bar for a list that shows ViewRange of MaxRange rows: Value is the first row shown,
/// moved by dragging the slider or by the mouse wheel, and Handler is called when it changes.
/// </summary>
public class GUIScrollBox : GUIPanel
{
    private readonly GUIVScroller scroller;
    private int maxRange;
    private int viewRange;
    private int value;

    public Gui.AnonymousDelegate Handler;

    public GUIScrollBox(float height, SmartRect parent) : base(parent)
    {
        Name = "GUIScrollBox";
        IsRendered = true;
        scroller = new GUIVScroller(height, ResourceLoader.Load<Texture2D>("GUI/Common/scroller"), root);
        AddPanel(scroller);
        root.Width = scroller.Width;
        root.Height = height;
    }

    public int MaxRange
    {
        set
        {
            maxRange = value;
            Refresh();
        }
    }

    public int ViewRange
    {
        set
        {
            viewRange = value;
            Refresh();
        }
    }

    // The last first row that still fills the view.
    private int Steps
    {
        get { return Mathf.Max(0, maxRange - viewRange); }
    }

    public int Value
    {
        get { return value; }
        set
        {
            int clamped = Mathf.Clamp(value, 0, Steps);
            scroller.Value = Steps > 0 ? (float)clamped / Steps : 0f;
            if (this.value != clamped)
            {
                this.value = clamped;
                if (Handler != null)
                {
                    Handler();
                }
            }
        }
    }

    private void Refresh()
    {
        scroller.IsRendered = Steps > 0;
        if (maxRange > 0)
        {
            scroller.ScrollerHeight = Mathf.Clamp01((float)viewRange / maxRange);
        }
        Value = value;
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        base.OnMouseMove(mousePosition);
        if (scroller.IsScrolling)
        {
            Value = Mathf.RoundToInt(scroller.Value * Steps);
        }
    }

    public override bool OnMouseScrollUp()
    {
        if (!HandleMouseInput || Steps == 0)
        {
            return false;
        }
        Value = value - 1;
        return true;
    }

    public override bool OnMouseScrollDown()
    {
        if (!HandleMouseInput || Steps == 0)
        {
            return false;
        }
        Value = value + 1;
        return true;
    }
}
