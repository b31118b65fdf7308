/*
 * Tab panel data: besides JPanel's children, the element constructor copies the GuiTabPanel's
 * default button into a JButton and its maximum button width, which otherwise defaults to 100.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiTabPanel
	/// </summary>
	public class JTabPanel : JPanel
	{
		public JButton m_defaultButton;
		public float m_maxButtonWidth = 100f;

		public JTabPanel() : base("TabPanel") {}

		public JTabPanel(GuiElementBase element) : base(element) {
			GuiTabPanel guiTab = element as GuiTabPanel;
			m_defaultButton = new JButton(guiTab.DefaultButton);
			m_maxButtonWidth = guiTab.MaxButtonWidth;
		}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiTabPanel(this);
		}
	}
}
