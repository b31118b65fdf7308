/*
 * Draws a solid rectangle of one color by stretching a TextureCache texture over the element's
 * Rect. The texture is fetched when Color is set, or lazily on the first draw when a constructor
 * assigned the color field directly.
 */
using UnityEngine;

namespace Gui
{
	/// <summary>
	///  class which represents a coloured rectangle.
	/// </summary>
	[UseInGuiEditor]
	public class GuiColoredBox : GuiElementBase
	{
		private Color color;
		private Texture2D texture;
		
		/// <summary>
		/// Uses Options.BackgroundColor only once Game.Me exists, otherwise white; the default size
		/// is 300x1.
		/// </summary>
		public GuiColoredBox()
			: this(Game.Me != null ? Options.BackgroundColor : Color.white)
		{
		}
		
		public GuiColoredBox(Color color)
			: this(color, new Vector2(300, 1))
		{
		}
		
		public GuiColoredBox(Color color, Vector2 size)
			: this(color, Vector2.zero, size)
		{
		}
		
		public GuiColoredBox(Color color, Vector2 position, Vector2 size)
            : base(position, size)
		{
			Color = color;
		}

		public GuiColoredBox(GuiColoredBox copy)
			: base(copy)
		{
			this.color = copy.color;
		}

		/// <summary>
		/// json must be a JColoredBox. The as cast yields null for any other type, and reading
		/// m_boxColor from null then throws.
		/// </summary>
		public GuiColoredBox(BsgoEditor.GUIEditor.JElementBase json)
			: base(json)
		{
			this.color = (json as BsgoEditor.GUIEditor.JColoredBox).m_boxColor;
		}
		
		public override GuiElementBase CloneElement()
		{
			return new GuiColoredBox(this);
		}

		public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
		{
			return new BsgoEditor.GUIEditor.JColoredBox(this);
		}
		
		public override void EditorDraw()
		{
			base.EditorDraw();
			
			if (texture == null)
			{
				texture = TextureCache.Get(color);
			}

			Graphics.DrawTexture(Rect, texture);
		}

		[Gui2Editor]
		public Color Color
		{
			get { return color; }
			set
			{
				color = value;
				texture = TextureCache.Get(color);
			}
		}
		
		public override void Draw()
		{
			base.Draw();

			if (Event.current.type == EventType.Repaint)
			{
				if (texture == null)
				{
					texture = TextureCache.Get(color);
				}

				Graphics.DrawTexture(Rect, texture);
			}

		}
    }
}
