using Gui;
using UnityEngine;

/// <summary>
/// Asks how many of a stack of loot augments to open at once; OK sends the mass activation for
/// that many, and both OK and closing end the popup so the next queued popup can show.
/// </summary>
public class GuiUIOMassActivationPopup : GuiDialog
{
    private readonly Gui.Common.Counter counter = new Gui.Common.Counter();

    public GuiUIOMassActivationPopup(ItemCountable augment)
    {
        Align = Align.MiddleCenter;
        Size = new Vector2(360f, 200f);
        GuiLabel question = new GuiLabel("%$bgo.inflight_shop.use_augment% " + augment.ItemGUICard.Name + "?", Options.FontBGM_BT, 14);
        AddChild(question, Align.UpCenter, new Vector2(0f, 40f));
        counter.MaxValue = (int)augment.Count;
        AddChild(counter, Align.MiddleCenter);
        GuiButton ok = new GuiButton("%$bgo.common.ok%");
        ok.Pressed = delegate
        {
            if (counter.Value > 0)
            {
                PlayerProtocol.GetProtocol().AugmentMassActivation(augment, (uint)counter.Value);
            }
            Close();
        };
        AddChild(ok, Align.DownCenter, new Vector2(0f, -20f));
        OnClose = Close;
    }

    public void Close()
    {
        GuiDialogPopupManager.CloseDialog();
    }
}
