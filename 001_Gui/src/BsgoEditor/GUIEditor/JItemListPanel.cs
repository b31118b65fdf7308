/*
 * Panel data for a GameItem GuiItemListPanel; JPanel copies an element's children, and Convert2Gui
 * turns this description back into the runtime list.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiItemListPanel
	/// </summary>
	public class JItemListPanel : JPanel
	{
		public JItemListPanel() : base("ItemListPanel") {}

		public JItemListPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new Gui.GameItem.GuiItemListPanel(this);
		}
	}
}
