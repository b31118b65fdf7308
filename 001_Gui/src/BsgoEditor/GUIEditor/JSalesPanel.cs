/*
 * Panel data whose Convert2Gui builds a GameItem GuiShopSalePanel; the default constructor names
 * it "YourJElement", and JPanel copies an element's children.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiShopSalePanel
	/// </summary>
	public class JSalesPanel : JPanel
	{
		public JSalesPanel() : base("YourJElement") {}

		public JSalesPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new Gui.GameItem.GuiShopSalePanel(this);
		}
	}
}
