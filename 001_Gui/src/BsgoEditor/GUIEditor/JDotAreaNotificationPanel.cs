/*
 * Panel data for a GuiDotAreaNotificationPanel with no fields of its own: JPanel copies an
 * existing element's children, and Convert2Gui constructs a new panel from this description.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiDotAreaNotificationPanel
	/// </summary>
	public class JDotAreaNotificationPanel : JPanel
	{
		public JDotAreaNotificationPanel() : base("JDotAreaNotificationPanel") {}

		public JDotAreaNotificationPanel(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiDotAreaNotificationPanel(this);
		}
	}
}
