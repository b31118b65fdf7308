/*
 * Panel data whose Convert2Gui builds a GuiShopIconAndLabelPanel from the GameItem namespace; an
 * existing element's children are copied by JPanel's constructor.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiIconAndLabelPanel
	/// </summary>
	public class JIconAndLabelPanel : JPanel
	{
		public JIconAndLabelPanel() : base("IconAndLabelPanel") {}

		public JIconAndLabelPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new Gui.GameItem.GuiShopIconAndLabelPanel(this);
		}
	}
}
