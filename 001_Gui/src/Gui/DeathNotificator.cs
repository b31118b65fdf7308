/*
 * Shows a death message as two lines that type themselves out one character at a time, then closes
 * the panel two seconds after the last character. Show builds the first line from the killer's
 * name, or uses a generic text when there is no killer. It adds a faction-specific respawn line
 * only when respawn locations exist, then hands the panel to NotificationManager. A repeating
 * Timer calls OnTimer, which fills the first label before starting the second. Once both are full,
 * OnTimer replaces the Timer with a one-shot TimerSimple that removes the panel.
 */
using Gui;
using UnityEngine;

namespace Gui
{
	public class DeathNotificator : GuiPanel
	{
		readonly char[] arr1;
		int arrPosition1 = 0;
		
		readonly char[] arr2;
		int arrPosition2 = 0;
		
		readonly GuiLabel label1 = new GuiLabel(Options.FontBGM_BT, 20);
		readonly GuiLabel label2 = new GuiLabel(Options.FontBGM_BT, 20);
		
		readonly float interval = 0.02f;
		readonly float intervalRandom = 0.2f;
		
		public DeathNotificator(DeathDesc deathDesc, string message1, string message2)
		{
			MouseTransparent = true;
			// Non-empty keys are resolved through BsgoLocalization. An empty string stays empty,
			// so that line types nothing.
			message1 = message1.Length>0 ? BsgoLocalization.Get(message1) : string.Empty;
			message2 = message2.Length>0 ? BsgoLocalization.Get(message2) : string.Empty;
			
			arr1 = message1.ToCharArray();
			arrPosition1 = 0;
			SetLabel(label1, message1);
			
			arr2 = message2.ToCharArray();
			arrPosition2 = 0;
			SetLabel(label2, message2);
			// The second line starts 20 pixels below the first, the same as the label font size.
			label2.PositionY = 20;
			
			AddChild(new Timer(interval, OnTimer));
		}
		
		public static void Show(DeathDesc deathDesc)
		{
			string message1;
			if(deathDesc.Killer==null) {
				message1 = "%$bgo.death_notificator.message1%";
			} else {
				message1 = BsgoLocalization.Get("%$bgo.death_notificator.message1_full%", deathDesc.Killer.Name);
			}
			
			string message2 = string.Empty;
			if(deathDesc.RespawnLocations.Count > 0) {
				if(Game.Me.Faction == Faction.Colonial) {
					message2 = BsgoLocalization.Get("%$bgo.death_notificator.message3%");
				} else {
					message2 = BsgoLocalization.Get("%$bgo.death_notificator.message3_cylon%");
				}
			}
			
			NotificationManager.Show(new DeathNotificator(deathDesc, message1, message2));
		}
		
		[Gui2Editor]
		public static void Show(string message1, string message2)
		{
			NotificationManager.Show(new DeathNotificator(null, message1, message2));
		}
		
		void SetLabel(GuiLabel label, string text)
		{
			// The full text is set only long enough to measure its width, so PositionX centres the
			// finished line. The label then starts empty and OnTimer appends to it.
			label.Text = text;
			label.PositionX = -label.SizeX/2;
			label.Text = string.Empty;
			label.NormalColor = new Color(0.9f, 0.9f, 0.9f);
			label.OverColor = label.NormalColor;
			label.Alignment = TextAnchor.UpperCenter;
			AddChild(label, Align.UpLeft);
		}
		
		void OnTimer()
		{
			// Each tick is skipped with a 0.2 chance, which gives the typing an uneven rhythm. On
			// average four of every five 0.02 s ticks add a character.
			if(Random.value<intervalRandom)
				return;
			
			if(arrPosition1<arr1.Length) {
				label1.Text += arr1[arrPosition1];
				++arrPosition1;
			} else {
				if(arr2.Length>0) {
					label2.Text += arr2[arrPosition2];
					++arrPosition2;
				}
				// When message2 is empty, arrPosition2 is 0 and already equals its length, so the
				// close timer starts as soon as the first line is done.
				if(arrPosition2==arr2.Length) {
					RemoveChild(Find<Timer>());
					AddChild(new TimerSimple(2f, Close));
				}
			}
		}
		
		void Close()
		{
			RemoveThisFromParentLater();
		}
		
		[Gui2Editor]
		static SpaceLevel Level()
		{
			return SpaceLevel.GetLevel();
		}
		
		[Gui2Editor]
		static bool IsInstance()
		{
			return Level().IsStory;
		}
	}
}
