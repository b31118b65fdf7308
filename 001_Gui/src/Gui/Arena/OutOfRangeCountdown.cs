using System;
using UnityEngine;

namespace Gui.Arena
{
	/// <summary>
	/// Warning shown while the player's ship is outside the arena: how long it has been out, counted
	/// from the server time the arena gave.
	/// </summary>
	public class OutOfRangeCountdown : GuiPanel
	{
		private readonly GuiLabel text = new GuiLabel(Options.FontBGM_BT, 16);
		private DateTime startTime;

		private OutOfRangeCountdown()
		{
			Align = Align.UpCenter;
			Size = new Vector2(300f, 40f);
			PositionY = 150f;
			text.Alignment = TextAnchor.MiddleCenter;
			text.AllColor = Options.NegativeColor;
			AddChild(text, Align.MiddleCenter);
			AddChild(new Timer(1f));
			MouseTransparent = true;
		}

		public static void Show(DateTime startTime)
		{
			OutOfRangeCountdown countdown = Game.GUIManager.Find<OutOfRangeCountdown>();
			if (countdown == null)
			{
				countdown = new OutOfRangeCountdown();
				Game.GUIManager.AddPanel(countdown);
			}
			countdown.startTime = startTime;
			countdown.IsRendered = true;
			countdown.PeriodicUpdate();
		}

		public static void Hide()
		{
			OutOfRangeCountdown countdown = Game.GUIManager.Find<OutOfRangeCountdown>();
			if (countdown != null)
			{
				countdown.IsRendered = false;
			}
		}

		public override void PeriodicUpdate()
		{
			text.Text = "%$bgo.arena.out_of_range% " + Tools.FormatTime(Game.TimeSync.ServerDateTime - startTime);
			base.PeriodicUpdate();
		}
	}
}
