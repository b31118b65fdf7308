/*
 * Panel data for a GuiGameItemPanel from the GameItem namespace; JPanel copies the children, and
 * Convert2Gui builds the runtime panel from them.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiGameItemPanel
	/// </summary>
	public class JGameItemPanel : JPanel
	{
		public JGameItemPanel() : base("GameItemPanel") {}

		public JGameItemPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new Gui.GameItem.GuiGameItemPanel(this);
		}
	}
}
