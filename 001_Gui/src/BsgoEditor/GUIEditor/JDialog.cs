/*
 * Panel data for a GuiDialog; JPanel copies an element's children and Convert2Gui builds a new
 * dialog from them.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiDialog
	/// </summary>
	public class JDialog : JPanel
	{
		public JDialog() : base("JDialog") {}

		public JDialog(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiDialog(this);
		}
	}
}
