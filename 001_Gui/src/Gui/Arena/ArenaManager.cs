using System;
using UnityEngine;

namespace Gui.Arena
{
	// Tells the views that show the player's arena state that it changed, and shows how long a
	// capture point has been held.
	public static class ArenaManager
	{
		public static void Changed()
		{
			if (Game.GUIManager != null)
			{
				Window window = Game.GUIManager.Find<Window>();
				if (window != null)
				{
					window.Refresh();
				}
			}
			FacadeFactory.GetInstance().SendMessage(Message.RecheckSystemButtons);
		}

		// The capture runs from the server time given; it is shown in the good colour when the own
		// side captures.
		public static void StartCapturePointCountdown(DateTime startTime, bool friendly)
		{
			CapturePointCountdown countdown = Game.GUIManager.Find<CapturePointCountdown>();
			if (countdown == null)
			{
				countdown = new CapturePointCountdown();
				Game.GUIManager.AddPanel(countdown);
			}
			countdown.Start(startTime, friendly);
		}

		public static void StopCapturePointCountdown()
		{
			CapturePointCountdown countdown = Game.GUIManager.Find<CapturePointCountdown>();
			if (countdown != null)
			{
				countdown.IsRendered = false;
			}
		}

		private class CapturePointCountdown : GuiPanel
		{
			private readonly GuiLabel text = new GuiLabel(Options.FontBGM_BT, 16);
			private DateTime startTime;

			public CapturePointCountdown()
			{
				Align = Align.UpCenter;
				Size = new Vector2(300f, 40f);
				PositionY = 100f;
				text.Alignment = TextAnchor.MiddleCenter;
				AddChild(text, Align.MiddleCenter);
				AddChild(new Timer(1f));
				MouseTransparent = true;
			}

			public void Start(DateTime startTime, bool friendly)
			{
				this.startTime = startTime;
				text.AllColor = friendly ? Options.PositiveColor : Options.NegativeColor;
				IsRendered = true;
				PeriodicUpdate();
			}

			public override void PeriodicUpdate()
			{
				text.Text = "%$bgo.arena.capture_point% " + Tools.FormatTime(Game.TimeSync.ServerDateTime - startTime);
				base.PeriodicUpdate();
			}
		}
	}
}
