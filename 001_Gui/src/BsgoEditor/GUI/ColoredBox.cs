/*
 * A solid rectangle of one colour, filled with the texture that Gui.TextureCache holds for that
 * colour.
 */
using UnityEngine;
using BsgoEditor;

namespace BsgoEditor.GUI
{
	public class ColoredBox : ElementBase
	{
		Color color;
		
		public ColoredBox(Color color)
			: this(color, Vector2.zero, Vector2.zero)
		{

		}
		
		public ColoredBox(Color color, Vector2 position, Vector2 size)
		{
			Color = color;
		}
		
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}
		
		public override void Draw()
		{
			base.Draw();
			
			// Graphics.DrawTexture is issued only on Repaint events; other GUI events reach
			// base.Draw alone.
			if (Event.current.type == EventType.Repaint)
			{
				Graphics.DrawTexture(AbsoluteRect, Gui.TextureCache.Get(color));
			}
		}
	}
}
