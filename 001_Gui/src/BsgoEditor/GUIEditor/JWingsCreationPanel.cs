/*
 * Wings creation panel data that, besides JPanel's children, keeps a minimum wing name length, 3
 * by default and overwritten from the source GuiWingsCreationPanel.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiWingsCreationPanel
	/// </summary>
	public class JWingsCreationPanel : JPanel
	{
		public int m_minWingNameLength = 3;

		public JWingsCreationPanel() : base("WingsManagementPanel") {}

		public JWingsCreationPanel(GuiElementBase element) : base(element) {
			m_minWingNameLength = (element as GuiWingsCreationPanel).MinWingNameLength;
		}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiWingsCreationPanel(this);
		}
	}
}
