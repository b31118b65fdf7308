using UnityEngine;

/// <summary>
/// Panel version of Gui.GuiBlinker: a flash animation looping once per second over the element
/// it highlights, hidden until shown; showing it restarts the flash and plays the blink sound.
/// </summary>
public class GUIBlinker : GUICountdownNew
{
    public GUIBlinker()
        : base(ResourceLoader.Load<Texture2D>("GUI/Common/flash"), 4, 4)
    {
        Name = "blinker";
        IsRendered = false;
    }

    public GUIBlinker(string tooltip, Action action)
        : this()
    {
        SetTooltip(tooltip, action);
    }

    public override bool IsRendered
    {
        get { return base.IsRendered; }
        set
        {
            if (value && !base.IsRendered)
            {
                Progress = 0;
                GUISound.Instance.OnBlinkerBlinks();
            }
            base.IsRendered = value;
        }
    }

    public void SetInfoBox(Gui.Tooltips.GuiAdvancedTooltipBase tooltip)
    {
        AdvancedTooltip = tooltip;
    }

    public override void Update()
    {
        base.Update();
        float progress = Progress + Time.deltaTime;
        Progress = progress > 1f ? 0f : progress;
    }
}
