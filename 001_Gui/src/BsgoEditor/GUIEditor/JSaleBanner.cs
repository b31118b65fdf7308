/*
 * Panel data for a GuiSaleBanner; JPanel copies an element's children, and Convert2Gui builds a
 * new banner from this description.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiSaleBanner
	/// </summary>
	public class JSaleBanner : JPanel
	{
		public JSaleBanner() : base("SaleBanner") {}

		public JSaleBanner(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiSaleBanner(this);
		}
	}
}
