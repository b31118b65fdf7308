/*
 * A confirmation window for upgrading a system. The caller sets HandlerYes, then calls
 * Show(system, level), which stores both values in System and UpgradeToLevel for that handler to
 * read. Any Hide, including the one run by No, clears System, so the yes handler must read System
 * before it hides the window.
 */
using UnityEngine;

/// <summary>
/// Asks before a system is upgraded to a chosen level; the shop window does the upgrade on yes.
/// </summary>
public class GUIShopUpgradeWindow : GUIPanel
{
    private readonly GUILabelNew question;
    private readonly GUIButtonNew yes;

    public GUIShopUpgradeWindow(SmartRect parent) : base(parent)
    {
        GUIImageNew background = new GUIImageNew(Gui.TextureCache.Get(Color.black), root);
        background.Size = new float2(360f, 140f);
        root.Width = background.Rect.width;
        root.Height = background.Rect.height;
        AddPanel(background);

        question = new GUILabelNew(string.Empty, root);
        question.Position = new float2(0f, -20f);
        question.Width = 320f;
        question.WordWrap = true;
        question.Alignment = TextAnchor.MiddleCenter;
        AddPanel(question);

        yes = new GUIButtonNew("%$bgo.common.yes%");
        yes.Position = new float2(-60f, 40f);
        AddPanel(yes);

        GUIButtonNew no = new GUIButtonNew("%$bgo.common.no%");
        no.Position = new float2(60f, 40f);
        no.Handler = Hide;
        AddPanel(no);
        IsRendered = false;
    }

    public ShipSystem System { get; private set; }

    public int UpgradeToLevel { get; private set; }

    public Gui.AnonymousDelegate HandlerYes
    {
        set { yes.Handler = value; }
    }

    public void Show(ShipSystem system, int level)
    {
        System = system;
        UpgradeToLevel = level;
        // The text is built from localisation keys around the item name and the level; for level 3
        // it ends in "%$bgo.shop.level%3?".
        question.Text = "%$bgo.shop.upgrade% " + system.ItemGUICard.Name + " %$bgo.shop.level%" + level + "?";
        IsRendered = true;
        Game.InputDispatcher.Focused = this;
        RecalculateAbsCoords();
    }

    public override void Hide()
    {
        IsRendered = false;
        Game.InputDispatcher.Focused = null;
        // Only System is cleared; UpgradeToLevel keeps its last value.
        System = null;
    }
}
