/*
 * Builds a centred popup sized to the reward card's own picture, with the card's name and wrapped
 * description over it. It hands the popup to GuiDialogPopupManager, which also closes it.
 */
using Gui;
using UnityEngine;

// Announces a global bonus: the reward card's picture, name and description.
public class GuiBonusWeekend : GuiDialog
{
    private GuiBonusWeekend(GUICard card)
    {
        m_backgroundImage.Texture = card.GUITexture;
        Size = m_backgroundImage.Size;

        AddChild(new GuiLabel(card.Name, Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 30));
        // The description wraps 40 units inside each side edge.
        var description = new GuiLabel(Options.FontBGM_BT, 15) { Text = card.Description, WordWrap = true, SizeX = SizeX - 80 };
        AddChild(description, Align.UpCenter, new Vector2(0, 70));

        Align = Align.MiddleCenter;
        OnClose = GuiDialogPopupManager.CloseDialog;
    }

    public static void Show(GUICard card)
    {
        GuiDialogPopupManager.ShowDialog(new GuiBonusWeekend(card), true);
    }
}
