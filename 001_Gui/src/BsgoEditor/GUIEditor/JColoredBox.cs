/*
 * Stores a coloured box's colour, white by default, for the layout document and builds the box
 * back from it; the element constructor needs a GuiColoredBox.
 */
namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	/// <summary>
	/// Serializable Gui.GuiColoredBox.
	/// </summary>
	public class JColoredBox : JElementBase
	{
		public Color m_boxColor = Color.white;

		public JColoredBox() : base("coloredBox") {}

		public JColoredBox(GuiElementBase element) : base(element)
		{
			m_boxColor = (element as GuiColoredBox).Color;
		}

		public override ElementType ET
		{
			get { return ElementType.ColoredBox; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiColoredBox(this);
		}
	}
}
