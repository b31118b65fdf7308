/*
 * Panel data for a GuiScrollPanel; JPanel copies an element's children, and Convert2Gui builds a
 * new scroll panel from them.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiScrollPanel
	/// </summary>
	public class JScrollPanel : JPanel
	{
		public JScrollPanel() : base("JScrollPanel") {}

		public JScrollPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiScrollPanel(this);
		}
	}
}
