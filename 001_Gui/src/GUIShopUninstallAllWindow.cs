/*
 * A confirmation window. On Yes it goes through every slot of the active ship, moves each loaded
 * system that is not paint into the hold, and then closes. No closes the window without changing
 * anything. Show takes input focus and Hide sets it to null.
 */
using UnityEngine;

/// <summary>
/// Asks before every system of the active ship is taken out into the hold; paint stays on.
/// </summary>
public class GUIShopUninstallAllWindow : GUIPanel
{
    public GUIShopUninstallAllWindow(SmartRect parent) : base(parent)
    {
        GUIImageNew background = new GUIImageNew(Gui.TextureCache.Get(Color.black), root);
        background.Size = new float2(360f, 140f);
        root.Width = background.Rect.width;
        root.Height = background.Rect.height;
        AddPanel(background);

        GUILabelNew question = new GUILabelNew("%$bgo.shop.uninstall_all_question%", root);
        question.Position = new float2(0f, -20f);
        question.Width = 320f;
        question.WordWrap = true;
        question.Alignment = TextAnchor.MiddleCenter;
        AddPanel(question);

        GUIButtonNew yes = new GUIButtonNew("%$bgo.common.yes%");
        yes.Position = new float2(-60f, 40f);
        yes.Handler = UninstallAll;
        AddPanel(yes);

        GUIButtonNew no = new GUIButtonNew("%$bgo.common.no%");
        no.Position = new float2(60f, 40f);
        no.Handler = Hide;
        AddPanel(no);
        IsRendered = false;
    }

    private void UninstallAll()
    {
        foreach (ShipSlot slot in Game.Me.ActiveShip.Slots)
        {
            ShipSystem system = slot.System;
            // Empty slots and systems whose card has not loaded yet are skipped, so they stay
            // installed.
            if (system != null && system.IsLoaded && system.Card.SlotType != ShipSlotType.ship_paint)
            {
                system.MoveTo(Game.Me.Hold);
            }
        }
        // The window hides after the loop, whether or not any system was moved.
        Hide();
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
