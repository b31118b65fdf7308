namespace BsgoEditor.GUIEditor
{
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiPivot: a named point windows place their own elements at.
	/// </summary>
	public class JPivot : JElementBase
	{
		public JPivot() : base("pivot") {}

		public JPivot(GuiElementBase element) : base(element) {}

		public JPivot(Pivot pivot) : base(pivot, "pivot", pivot.name) {}

		public override ElementType ET
		{
			get { return ElementType.Pivot; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiPivot(this);
		}

		public override CustomGUIElement GetGUIElement()
		{
			return new Pivot(this);
		}
	}
}
