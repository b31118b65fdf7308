namespace BsgoEditor.GUIEditor
{
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiScrollBarBase
	/// </summary>
	public class JScrollBarPanel : JPanel
	{
		public bool m_alwaysShow;

		public JScrollBarPanel() : base("ScrollBarPanel") {}

		/// <summary>
		/// element must be a GuiScrollBarBase.
		/// </summary>
		public JScrollBarPanel(GuiElementBase element) : base(element)
		{
			m_alwaysShow = (element as GuiScrollBarBase).AlwaysShow;
		}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiScrollBarBase(this);
		}
	}
}
