/*
 * Keeps all of JScrollBarPanel's fields; only Convert2Gui differs, and it builds a
 * GuiVerticalScrollBar.
 */
namespace BsgoEditor.GUIEditor
{
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiVerticalScrollBar
	/// </summary>
	public class JVerticalScrollBar : JScrollBarPanel
	{
		public JVerticalScrollBar() {}

		public JVerticalScrollBar(GuiElementBase element) : base(element) {}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiVerticalScrollBar(this);
		}
	}
}
