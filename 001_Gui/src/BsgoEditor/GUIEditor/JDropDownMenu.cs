/*
 * Panel data for a GuiDropdownMenu; children come across through JPanel, and Convert2Gui hands
 * this description to a new dropdown menu.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiDropdownMenu
	/// </summary>
	public class JDropDownMenu : JPanel
	{
		public JDropDownMenu() : base("DropDownMenu") {}

		public JDropDownMenu(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiDropdownMenu(this);
		}
	}
}
