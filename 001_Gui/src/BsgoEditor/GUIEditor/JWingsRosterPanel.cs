/*
 * Panel data for a GuiWingsRosterPanel; JPanel copies an element's children, and Convert2Gui
 * builds the runtime roster panel from them.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiWingsRosterPanel
	/// </summary>
	public class JWingsRosterPanel : JPanel
	{
		public JWingsRosterPanel() : base("WingsRosterPanel") {}

		public JWingsRosterPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiWingsRosterPanel(this);
		}
	}
}
