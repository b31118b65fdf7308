/*
 * Elements whose only setup is a size: 10 by 10 by default, or a given width or height with the
 * other side set to 1.
 */
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui
{
	public class GuiSpace : GuiElementBase
	{
		public GuiSpace() : this(10f, 10f)
		{
		}

		public GuiSpace(float width, float height)
		{
			Size = new Vector2(width, height);
		}
	}

	public class GuiSpaceX : GuiSpace
	{
		public GuiSpaceX(float width)
			: base(width, 1)
		{
		}
	}

	public class GuiSpaceY : GuiSpace
	{
		public GuiSpaceY(float height)
			: base(1, height)
		{
		}
	}
}
