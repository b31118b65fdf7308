using UnityEngine;

// Starts and stops FTL jumps: from the jump keys while in space, from the galaxy map, and when the
// server or the group leader calls a jump off. Stopping also clears the countdown and the group
// jump window.
public class JumpActionsHandler : Gui.GuiPanel
{
    public override bool KeyUp(KeyCode key, Action action)
    {
        if (!Game.Me.Anchored)
        {
            if (action == Action.Jump)
            {
                InitJumpSequence();
                return true;
            }
            if (action == Action.CancelJump)
            {
                CancelJumpSequence();
                return true;
            }
        }
        return base.KeyUp(key, action);
    }

    // Jumps to the sector picked on the galaxy map, if it is within reach.
    public static void InitJumpSequence()
    {
        GalaxyMapMain galaxyMap = Game.GUIManager.Find<GalaxyMapMain>();
        if (galaxyMap == null || GalaxyMapMain.JumpActive || galaxyMap.SelectedId == 0 || !galaxyMap.IsSelectedSectorWithinWarpLimit())
        {
            return;
        }
        GameProtocol.GetProtocol().RequestFTLJump(galaxyMap.SelectedId);
    }

    public static void CancelJumpSequence()
    {
        if (Game.Me.Party.inGroupJump)
        {
            GameProtocol.GetProtocol().RequestStopGroupJump();
        }
        else
        {
            GameProtocol.GetProtocol().RequestStopJump();
        }
        EndJumpSequence();
    }

    // The leader has called the group jump off; the server already knows.
    public static void LeaderCancelJumpSequence()
    {
        EndJumpSequence();
    }

    public static void JumpFailed()
    {
        EndJumpSequence();
    }

    private static void EndJumpSequence()
    {
        if (Game.Me.Party.inGroupJump)
        {
            Game.Me.Party.inGroupJump = false;
            GUICancelGroupJumpWindow cancelWindow = Game.GUIManager.Find<GUICancelGroupJumpWindow>();
            if (cancelWindow != null)
            {
                cancelWindow.Hide();
            }
        }
        GalaxyMapMain.JumpActive = false;
        Gui.JumpCountdown.Hide();
    }
}
