/*
 * Arena sign-up dialog whose controls follow Game.Me.Arena.State. Refresh chooses between the two
 * join buttons and the leave button and sets the status text. It runs once on construction, again
 * on each tick of the one-second Timer child, and whenever ArenaManager.Changed finds this window.
 * Button presses only send requests to ArenaProtocol, so the dialog changes only on a later
 * refresh.
 */
using UnityEngine;

namespace Gui.Arena
{
	/// <summary>
	/// Arena sign-up: while the player is not queued it offers the arena types to queue for, while
	/// queued it shows the waiting time and a button to leave the queue.
	/// </summary>
	public class Window : GuiDialog
	{
		private readonly GuiLabel status = new GuiLabel(Options.FontBGM_BT, 14);
		private readonly GuiButton join1vs1 = new GuiButton("%$bgo.arena.join_1vs1%");
		private readonly GuiButton join3vs3 = new GuiButton("%$bgo.arena.join_3vs3%");
		private readonly GuiButton leave = new GuiButton("%$bgo.arena.leave_queue%");

		public Window()
		{
			Align = Align.MiddleCenter;
			Size = new Vector2(360f, 200f);
			AddChild(new GuiLabel("%$bgo.arena.title%", Options.FontBGM_BT, 18), Align.UpCenter, new Vector2(0f, 15f));
			AddChild(status, Align.UpCenter, new Vector2(0f, 60f));
			join1vs1.Pressed = delegate { ArenaProtocol.GetProtocol().RequestArenaCheckIn(ArenaType.Arena1vs1); };
			join3vs3.Pressed = delegate { ArenaProtocol.GetProtocol().RequestArenaCheckIn(ArenaType.Arena3vs3); };
			leave.Pressed = delegate { ArenaProtocol.GetProtocol().RequestArenaCancelCheckIn(); };
			AddChild(join1vs1, Align.DownCenter, new Vector2(-80f, -20f));
			AddChild(join3vs3, Align.DownCenter, new Vector2(80f, -20f));
			// Leave sits in the gap between the two join buttons, and Refresh shows it only while
			// they are hidden.
			AddChild(leave, Align.DownCenter, new Vector2(0f, -20f));
			// Closing only hides the dialog, so the same instance stays findable for ArenaManager
			// to refresh.
			OnClose = delegate { IsRendered = false; };
			AddChild(new Timer(1f));
			IsRendered = true;
			Refresh();
		}

		public void Refresh()
		{
			// Any state other than None counts as queued, so the join and leave buttons are never
			// shown together.
			bool queued = Game.Me.Arena.State != ArenaState.None;
			join1vs1.IsRendered = join3vs3.IsRendered = !queued;
			leave.IsRendered = queued;
			status.Text = queued
				? "%$bgo.arena.marker_tooltip% " + Tools.FormatTime(Game.TimeSync.ServerDateTime - Game.Me.Arena.TimeWaitingBegin)
				: "%$bgo.arena.not_queued%";
		}

		public override void PeriodicUpdate()
		{
			Refresh();
			base.PeriodicUpdate();
		}
	}
}
