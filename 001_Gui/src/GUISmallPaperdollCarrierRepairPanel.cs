/*
 * Small hull panel that shows the active ship's durability as a percentage and a health bar, plus
 * a button that opens a modal repair-all dialog. PeriodicUpdate keeps it pinned next to the small
 * paperdoll and rendered only while the player is anchored. RecalculateAbsCoords and Contains also
 * take the open dialog into account, so its placement and hit area go through this panel.
 */
using Gui;
using Gui.DamageWindow;
using System;
using UnityEngine;

public class GUISmallPaperdollCarrierRepairPanel : GuiPanel
{
    private readonly GuiLabel text = new GuiLabel("%$bgo.inflight_shop.hull%", Options.FontBGM_BT, 11);
    private readonly GuiLabel text2 = new GuiLabel(string.Empty, Options.FontBGM_BT, 11);
    private readonly GuiHealthbar healthbar = new GuiHealthbar();
    private GuiButton repairAllButton = new GuiButton("%$bgo.etc.dw_repair_all%");

    private RepairAllDialog repairAllDialog;

    public GUISmallPaperdollCarrierRepairPanel()
    {
        this.Size = new Vector2(128, 128);
        MouseTransparent = true;

        AddChild(this.text, Align.UpCenter, new Vector2(0f, -10));
        AddChild(this.text2, Align.UpCenter, new Vector2(0f, 5));
        AddChild(this.healthbar, Align.UpCenter, new Vector2(0f, 20));
        healthbar.Size = new Vector2(60, 8);
        repairAllButton.OnClick = new AnonymousDelegate(() =>
            {
                repairAllDialog = new RepairAllDialog();
                ShowModalDialog(repairAllDialog);
                // Recalculating right away lets the override below reposition the dialog that was
                // just shown.
                RecalculateAbsCoords();
            });
        // The button width fits its parsed label text plus 30 pixels of padding.
        Size size = TextUtility.CalcTextSize(repairAllButton.Label.TextParsed, repairAllButton.Font, repairAllButton.FontSize);
        repairAllButton.SizeX = size.width + 30;
        AddChild(repairAllButton, Align.UpCenter, new Vector2(0, 40));
        RecalculateAbsCoords();
    }

    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();

        GUISmallPaperdoll smallPaperDoll = Game.GUIManager.Find<GUISmallPaperdoll>();
        if (smallPaperDoll == null)
        {
            UnityEngine.Debug.LogError("[GUISmallPaperdollCarrierRepairPanel.PeriodicUpdate] smallPaperdoll is NULL");
            return;
        }

        float2 uiCoords = smallPaperDoll.SmartRect.AbsPosition;
        // Places the panel left of the paperdoll's absolute position, shifted by half its own
        // width minus 5.
        Position = uiCoords.ToV2() - new Vector2((SizeX / 2) - 5, 0);

        IsRendered = Game.Me.Anchored;

        HangarShip ship = Game.Me.ActiveShip;
        // Quality is a 0 to 1 fraction, so 0.734 shows as 73%.
        text2.Text = ((int)(ship.Quality * 100f)) + "%";
        healthbar.Progress = ship.Quality;
        healthbar.SetTooltip("%$bgo.inflight_shop.durability% " + Math.Round(ship.Durability) + "/" + Math.Round(ship.Card.Durability));

    }

    public override void RecalculateAbsCoords()
    {
        if(repairAllDialog!=null)
        {
            // Removes the dialog's offset from this panel's rect, then this panel's own position,
            // then adds the offset that centers the dialog's size on the screen.
            repairAllDialog.PositionX -= repairAllDialog.Rect.xMin - Rect.xMin;
            repairAllDialog.PositionY -= repairAllDialog.Rect.yMin - Rect.yMin;
            repairAllDialog.Position -= Position;
            repairAllDialog.Position += new Vector2((Screen.width - repairAllDialog.SizeX)/2, (Screen.height - repairAllDialog.SizeY)/2);
        }
        base.RecalculateAbsCoords();
    }

    public override bool Contains(float2 point)
    {
        if (repairAllDialog != null && (repairAllDialog.Contains(point) == true))
            return true;
        // The open dialog's area counts as part of this panel for hit tests.
        return base.Contains(point);
    }
}
