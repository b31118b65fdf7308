/*
 * Base for shop tooltips that show after a delay. Appear clamps the requested point to the screen,
 * positions the box and restarts the timer. Update adds frame time until APPEAR_INTERVAL is
 * reached and then turns rendering on. Disappear stops both rendering and updating.
 */
using UnityEngine;

public class GUIShopTooltipBox : GUIPanel
{
    private const float APPEAR_INTERVAL = 1f;
    private float time;

    public GUIShopTooltipBox(SmartRect parent) : base(parent)
    {
        IsUpdated = false;
    }

    protected void Appear(float2 absPos)
    {       
        // The clamps keep the box inside the screen, since it extends right and up from the point.
        // Example: screen 1024 wide, box 200 wide, x 900 becomes 824.
        absPos.x = Mathf.Min(absPos.x, Screen.width - this.SmartRect.Width);
        absPos.y = Mathf.Max(absPos.y, this.SmartRect.Height);
        
        float2 p;
        if (Parent != null)
            p = absPos - Parent.AbsPosition;
        else
            p = absPos;

        Position = new float2(p.x + SmartRect.Width / 2, p.y - SmartRect.Height / 2);

        Appear();
    }

    protected void Appear()
    {
        this.IsRendered = false;
        IsUpdated = true;
        time = 0;
    }

    protected void Disappear()
    {
        IsRendered = false;
        IsUpdated = false;
        time = 0;
    }

    public override void Update()
    {
        if (time >= APPEAR_INTERVAL)
        {
            IsRendered = true;
        }
        else
        {
            time += Time.deltaTime;
        }

        base.Update();
    }

    public override bool Contains(float2 point)
    {        
        // Reports no point as inside, so the tooltip never counts as under the pointer.
        return false;
    }
}
