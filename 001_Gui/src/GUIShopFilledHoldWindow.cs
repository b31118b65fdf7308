using UnityEngine;

/// <summary>
/// Tells the player that the hold has no room for another entry. Other one-line shop notices with
/// an OK button are built the same way with their own text.
/// </summary>
public class GUIShopFilledHoldWindow : GUIPanel
{
    public GUIShopFilledHoldWindow(SmartRect parent) : this(parent, "%$bgo.EquipBuyPanel.gui_filledhold_layout.text_label%")
    {
    }

    protected GUIShopFilledHoldWindow(SmartRect parent, string textKey) : base(parent)
    {
        GUIImageNew background = new GUIImageNew(Gui.TextureCache.Get(Color.black), root);
        background.Size = new float2(360f, 140f);
        root.Width = background.Rect.width;
        root.Height = background.Rect.height;
        AddPanel(background);

        GUILabelNew text = new GUILabelNew(textKey, root);
        text.Position = new float2(0f, -20f);
        text.Width = 320f;
        text.WordWrap = true;
        text.Alignment = TextAnchor.MiddleCenter;
        AddPanel(text);

        GUIButtonNew ok = new GUIButtonNew("%$bgo.common.ok%");
        ok.Position = new float2(0f, 40f);
        ok.Handler = Hide;
        AddPanel(ok);
        IsRendered = false;
    }

    public override void Show()
    {
        IsRendered = true;
        Game.InputDispatcher.Focused = this;
        RecalculateAbsCoords();
    }

    public override void Hide()
    {
        IsRendered = false;
        Game.InputDispatcher.Focused = null;
    }
}
