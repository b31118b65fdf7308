/*
 * Panel data for a GuiSkillBuyDialog; children are copied by JPanel, and Convert2Gui passes this
 * description to a new skill buy dialog.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiSkillBuyDialog
	/// </summary>
	public class JSkillBuyDialog : JPanel
	{
		public JSkillBuyDialog() : base("JSkillBuyDialog") {}

		public JSkillBuyDialog(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiSkillBuyDialog(this);
		}
	}
}
