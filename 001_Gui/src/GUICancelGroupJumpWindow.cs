/*
 * Panel with one drop-out button whose press calls JumpActionsHandler.CancelJumpSequence; Hide
 * unregisters it as a dialog.
 */
using UnityEngine;
using Gui;

public class GUICancelGroupJumpWindow : GuiPanel
{
    public GUICancelGroupJumpWindow()
    {
        GuiButton button = new GuiButton("%$bgo.group_jump.drop_out%");
        button.Font = Options.FontBGM_BT;
        button.FontSize = 15;
        button.Size = new Vector2(220, 40);

        button.Pressed = JumpActionsHandler.CancelJumpSequence;
        AddChild(button);

        Size = button.Size;
        Align = Align.MiddleCenter;
        // The half-size offsets centre the panel on the middle anchor, and the extra -30 lifts it
        // 30 units higher.
        Position = new Vector2(-Size.x / 2, -Size.y / 2 - 30);
    }

    public void Hide()
    {
        Game.UnregisterDialog(this);
    }
}
