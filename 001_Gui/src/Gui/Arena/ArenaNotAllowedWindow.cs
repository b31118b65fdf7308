using UnityEngine;

namespace Gui.Arena
{
	// Tells a pilot of a capital ship that the arena does not take it; closing removes the notice.
	public class ArenaNotAllowedWindow : GuiDialog
	{
		public ArenaNotAllowedWindow()
		{
			Align = Align.MiddleCenter;
			Size = new Vector2(360f, 140f);
			GuiLabel text = new GuiLabel("%$bgo.arena.error_capitalship%", Options.FontBGM_BT, 14);
			text.WordWrap = true;
			text.SizeX = SizeX - 40f;
			AddChild(text, Align.UpCenter, new Vector2(0f, 40f));
			OnClose = delegate { Game.UnregisterDialog(this); };
			IsRendered = true;
		}
	}
}
