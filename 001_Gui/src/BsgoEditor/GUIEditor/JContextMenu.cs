/*
 * Panel data for a GuiContextMenu: JPanel's constructor copies an element's children, and
 * Convert2Gui builds a new menu from this description.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiContextMenu
	/// </summary>
	public class JContextMenu : JPanel
	{
		public JContextMenu() : base("ContextMenu") {}

		public JContextMenu(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiContextMenu(this);
		}
	}
}
