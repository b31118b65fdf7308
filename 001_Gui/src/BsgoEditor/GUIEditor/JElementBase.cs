namespace BsgoEditor.GUIEditor
{
	using Gui;
	using Json;

	/// <summary>
	/// Serializable Gui.GuiElementBase: the geometry and layout flags every element shares. Every
	/// field is written to and read from the layout document.
	/// </summary>
	public class JElementBase
	{
		public string type;
		public string name = string.Empty;
		public string action = string.Empty;
		public float2 position;
		public float2 size;
		public Align alignment = Align.UpLeft;
		public GuiElementPadding elementPadding = new GuiElementPadding();
		public bool fullPanel;
		public bool matchParentWidth;
		public bool matchParentHeight;

		// For the deserializer, which first reads a layout's element lists as plain elements.
		public JElementBase() {}

		public JElementBase(string type)
		{
			this.type = type;
		}

		/// <summary>
		/// The type is the description's class name, which the layout loader resolves back to this
		/// class when it reads the document.
		/// </summary>
		public JElementBase(GuiElementBase element)
		{
			type = GetType().FullName;
			name = element.Name;
			action = element.ActionString;
			position = float2.FromV2(element.Position);
			size = float2.FromV2(element.Size);
			alignment = element.Align;
			elementPadding = new GuiElementPadding(element.ElementPadding);
			fullPanel = element.IsFullPanel;
			matchParentWidth = element.MatchParentWidth;
			matchParentHeight = element.MatchParentHeight;
		}

		public JElementBase(CustomGUIElement element, string type, string name)
		{
			this.type = type;
			this.name = name;
			position = element.GetRect().Position;
			size = element.GetRect().Size;
		}

		public virtual ElementType ET
		{
			get { return ElementType.Element; }
		}

		public virtual GuiElementBase Convert2Gui()
		{
			return new GuiElementBase(this);
		}

		// Reads the parts of the document the field-by-field deserializer cannot (a panel's children).
		public virtual void Deserialize(JsonData jsonData)
		{
		}

		// Builds the element of the first panel toolkit; a plain element has none.
		public virtual CustomGUIElement GetGUIElement()
		{
			return null;
		}
	}
}
