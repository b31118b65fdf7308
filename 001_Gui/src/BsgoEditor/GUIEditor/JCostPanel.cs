/*
 * Panel data for a GuiCostPanel: children are copied through JPanel, and Convert2Gui passes this
 * description to a new GuiCostPanel.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiCostPanel
	/// </summary>
	public class JCostPanel : JPanel
	{
		public JCostPanel() : base("costPanel") {}

		public JCostPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new Gui.GameItem.GuiCostPanel(this);
		}
	}
}
