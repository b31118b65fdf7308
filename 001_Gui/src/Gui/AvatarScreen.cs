using UnityEngine;

namespace Gui
{
	// Pieces of the screens where the player names and dresses an avatar or a ship.
	public static class AvatarScreen
	{
		// A name entry field with the size the screen gives it.
		public class GuiNameBox : GuiPanel
		{
			public readonly GuiTextBox textBox = new GuiTextBox(Options.FontBGM_BT);

			public GuiNameBox(Vector2 size)
			{
				Size = size;
				textBox.Size = size;
				AddChild(textBox, Align.MiddleLeft);
			}
		}
	}
}
