using UnityEngine;

/// <summary>
/// Tylium gauge beside the dradis: the bar fills up to the amount one FTL jump costs and the label
/// gives the tylium in the hold.
/// </summary>
public class GUITyliumFillbar : GUIPanel
{
    private readonly Texture2D fill = Gui.TextureCache.Get(Gui.Options.PositiveColor);
    private readonly GUILabelNew amountLabel;
    private float fillLevel;

    public GUITyliumFillbar()
    {
        Name = "GUITyliumFillbar";
        IsRendered = true;
        root.Width = 8f;
        root.Height = 100f;
        amountLabel = new GUILabelNew("0", root);
        amountLabel.Position = new float2(0f, root.Height / 2f + 10f);
        AddPanel(amountLabel);
    }

    public override void Update()
    {
        base.Update();
        if (Game.Me == null)
        {
            return;
        }
        fillLevel = Mathf.Clamp01(Game.Me.FTLTyliumRange);
        amountLabel.Text = Game.Me.Hold.Tylium.ToString();
    }

    public override void Draw()
    {
        base.Draw();
        if (Event.current.type == EventType.Repaint)
        {
            Rect bar = SmartRect.AbsRect;
            float height = bar.height * fillLevel;
            GUI.DrawTexture(new Rect(bar.x, bar.yMax - height, bar.width, height), fill);
        }
    }
}
