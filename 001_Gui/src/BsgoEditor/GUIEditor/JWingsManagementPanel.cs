/*
 * Wings management panel data that reports ElementType.WingsManagementPanel through its ET
 * override; JPanel copies children, and Convert2Gui builds the runtime panel.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiWingsManagementPanel
	/// </summary>
	public class JWingsManagementPanel : JPanel
	{
		public override ElementType ET { get { return ElementType.WingsManagementPanel; } }

		public JWingsManagementPanel() : base("WingsManagementPanel") {}

		public JWingsManagementPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiWingsManagementPanel(this);
		}
	}
}
