/*
 * Shows progress for a tuning-kit upgrade, with the outcome read from the public success flag. A
 * timer child adds 0.1 to the bar every 0.3 seconds. When the bar reaches 1 it colours the bar by
 * success, shows the result text and reveals the buttons. The close button is hidden, so those
 * buttons are the way out: confirm reopens GuiUpgradeWindow and cancel just closes.
 */
using Gui;
using UnityEngine;

public class GuiUpgrading : GuiDialog
{
    GuiLabel resTitle = new GuiLabel(Options.FontBGM_BT, 17);
    GuiHealthbar progress = new GuiHealthbar();
    GuiLabel result = new GuiLabel(Options.FontBGM_BT, 16);
    GuiLabel label = new GuiLabel(Options.FontBGM_BT, 16);

    GuiButton resConfirm = new GuiButton("%$bgo.upgrade.confirm%");
    GuiButton resCancel = new GuiButton("%$bgo.common.cancel%");

    readonly GuiUpgradeWindowData data;

    /// <summary>
    /// Read by the timer callback at the moment the bar reaches 1, to choose the bar colour and the
    /// result text.
    /// </summary>
    public bool success = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="GuiUpgrading" /> class.
    /// </summary>
    /// <param name="data"></param>
    public GuiUpgrading(GuiUpgradeWindowData data)
    {
        this.data = data;

        Align = Align.MiddleCenter;
        Position = new Vector2(0, 0);
        Size = new Vector2(460, 200);
        CloseButton.IsRendered = false;

        OnClose = () =>
            {
                Game.UnregisterDialog(this);
            };

        resTitle.WordWrap = true;
        resTitle.SizeX = 410;
        resTitle.Alignment = TextAnchor.UpperCenter;
        AddChild(resTitle, Align.UpCenter, new Vector2(0, 20));

        progress.SizeX = SizeX - 40;
        progress.SizeY = 20;
        progress.Color = Options.PositiveColor;
        AddChild(progress, Align.UpCenter, new Vector2(0, 70));

        // Result, label and both buttons are added with false and are only set rendered once the
        // bar completes.
        AddChild(result, Align.UpCenter, new Vector2(0, 100), false);
        AddChild(label, Align.UpCenter, new Vector2(0, 125), false);

        AddChild(resConfirm, Align.DownCenter, new Vector2(-100, -15), false);
        AddChild(resCancel, Align.DownCenter, new Vector2(100, -15), false);

        resConfirm.Pressed = resConfirm_OnClick;
        resCancel.Pressed = resCancel_OnClick;

		// Starting from zero, ten ticks of 0.1 reach 1 after about three seconds.
		AddChild (new Gui.Timer (0.3f, () => {
			progress.Progress += 0.1f;
			if(progress.Progress == 1f)
			{
				progress.Color = (success) ? Options.PositiveColor : Options.NegativeColor;
				result.Text = (success) ? "%$bgo.upgrade.upgrade_succeded%" : "%$bgo.upgrade.upgrade_failed%";
				result.IsRendered = true;
				label.IsRendered = true;
				resConfirm.IsRendered = true;
				resCancel.IsRendered = true;
				
			}
		}));

        resTitle.Text = BsgoLocalization.Get("%$bgo.upgrade.upgrading%", data.Item.ItemGUICard.Name);
        label.Text = "%$bgo.upgrade.upgrading_conf%";
    }

    void resCancel_OnClick()
    {
        OnClose();
    }

    /// <summary>
    /// Returns to a fresh GuiUpgradeWindow for the same item after closing this dialog.
    /// </summary>
    void resConfirm_OnClick()
    {
        OnClose();
        GuiUpgradeWindow window = new GuiUpgradeWindow(data, true);
        Game.RegisterDialog(window, true);
    }

    [Gui2Editor]
    public static void Show(int i)
    {
        // Any open progress dialog is unregistered and closed before the new one for slot i is
        // registered.
        GuiUpgrading window = Game.GUIManager.Find<GuiUpgrading>();
        if (window != null)
        {
            Game.UnregisterDialog(window);
            window.OnClose();
        }
        window = new GuiUpgrading(new GuiUpgradeWindowData(Game.Me.Hangar.ActiveShip.Slots[i].ServerID));
        Game.RegisterDialog(window, true);
    }
    
}
