/*
 * On-screen FTL jump countdown, plus a panel shown while a jump is queued. Static Show finds the
 * JumpCountdown panel in the GUI manager, sets its start and end times from real time and renders
 * it. Update rewrites the mm:ss label each frame, hides any cancel window in the last three
 * seconds, and on expiry clears the party's group jump flag and calls Hide; the IsRendered
 * override refuses to show the panel once endTime has passed.
 */
using UnityEngine;
using Gui;

namespace Gui
{
	public class JumpCountdown : GuiPanel
	{
		public JumpCountdown()
		{
		    var back = new GuiImage("GUI/JumpCountdown/ftlbox");
			Size = back.Size;
			text.AllColor = Game.Me.Faction == Faction.Colonial
				? Tools.Color(113, 191, 239)
				: Color.red;
			text.Alignment = TextAnchor.MiddleCenter;
            GuiLabel labelJumpCountDown = new GuiLabel("%$bgo.jump_countdown.caption%", Options.FontBGM_BT, 12);
            labelJumpCountDown.Alignment = TextAnchor.MiddleCenter;
			AddChild(back);
			AddChild(text, Align.UpCenter, new Vector2(0, 11));
            AddChild(labelJumpCountDown, Align.UpCenter, new Vector2(0, 36));
			Align = Align.DownCenter;
			PositionY = -200;
		}

		[Gui2Editor]
		public static void Show()
		{
			Show(20);
		}

		[Gui2Editor]
		public static void Show(float time)
		{
			if (SpaceLevel.GetLevel() == null) // no spacelevel instance available
				return;

			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
				new PlainNotification("%$bgo.jump_countdown.notification%",
									  NotificationCategory.Neutral));

			var jc = Game.GUIManager.Find<JumpCountdown>();
			jc.startTime = Time.realtimeSinceStartup;
			jc.endTime = jc.startTime + time + 1; // +1 so it does not display 0 before the end
			jc.IsRendered = true;
		}

		[Gui2Editor]
		public static void Hide()
		{
			if (SpaceLevel.GetLevel() == null) // no spacelevel instance available
				return;

			SpaceLevel.GetLevel().sectorSfx.StopFTLChargingSound();
			var countdown = Game.GUIManager.Find<JumpCountdown>();
			if (countdown != null)
				countdown.IsRendered = false;
		}

		public override void Update()
		{
			base.Update();
			var glmain = Game.GUIManager.Find<GalaxyMapMain>();
			// Hides the panel, without stopping the FTL sound, whenever a galaxy map is found
			// whose jump is not active.
			if (glmain != null && glmain.isJumpActive == false)
			{
				IsRendered = false;
				return;
			}

			// Truncates to whole seconds; for example, 95.7 s left gives 95, shown as 01:35.
			int duration = (int)(endTime - Time.realtimeSinceStartup);
			var minutes = duration / 60;
			var seconds = duration - minutes*60;
			text.Text = string.Format("{0:00}:{1:00}", minutes, seconds);

			// Three seconds before the end the cancel window is removed, so its drop-out button is
			// no longer offered.
			if ((endTime - Time.realtimeSinceStartup) <= 3)
			{
				var cancelWindow = Game.GUIManager.Find<GUICancelGroupJumpWindow>();
				if (cancelWindow != null)
					cancelWindow.Hide();
			}

		    if (endTime < Time.realtimeSinceStartup)
		    {
				Game.Me.Party.inGroupJump = false;
				Hide();
		    }
		}

		private readonly GuiLabel text = new GuiLabel(Options.FontDS_DIGIB, 18);

		public override bool IsRendered
		{
			get { return base.IsRendered; }
			// Because this setter checks endTime, Show must set the times before IsRendered, or
			// the panel stays hidden.
			set { base.IsRendered = value && endTime > Time.realtimeSinceStartup; }
		}

		[Gui2Editor] private float startTime;
		[Gui2Editor] private float endTime;
	}

	// Used to indicate that the jump is queued and will start when jump countdown is over

	public class JumpQueueWindow : GuiPanel
	{
		public JumpQueueWindow()
		{
			var back = new GuiImage("GUI/JumpCountdown/ftlbox");
			Size = back.Size;
            GuiLabel labelJumpQueueWindow = new GuiLabel("%$bgo.jump_countdown.queued%", Options.FontBGM_BT, 12);
            labelJumpQueueWindow.Alignment = TextAnchor.MiddleCenter;
			AddChild(back);
			AddChild(labelJumpQueueWindow, Align.UpCenter, new Vector2(0, 11));
			Align = Align.DownCenter;
			PositionY = -200;
			IsRendered = true;
		}

		public bool Queued { get; set; }

		public override bool IsRendered
		{
			get
			{
				// Renders only while Queued is true, whatever the base render flag holds.
				return base.IsRendered && Queued;
			}
		}
	}
}
