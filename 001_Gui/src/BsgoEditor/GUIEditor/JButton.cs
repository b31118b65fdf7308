namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	/// <summary>
	/// Serializable Gui.GuiButton: the textures of its states by resource path, its label and its
	/// image; also builds the buttons of the panel toolkit.
	/// </summary>
	public class JButton : JElementBase
	{
		public string normalTexture;
		public string overTexture;
		public string pressedTexture;
		public string inactiveTexture;
		public JLabel label = new JLabel();
		public JImage image = new JImage();

		public JButton() : base("button") {}

		/// <summary>
		/// element must be a GuiButton. Only the texture it shows is known, so it is stored as the
		/// normal state and the other states fall back to the shared ones when loaded.
		/// </summary>
		public JButton(GuiElementBase element) : base(element)
		{
			GuiButton button = element as GuiButton;
			label = new JLabel(button.Label);
			image = new JImage(button.Image);
			normalTexture = image.texture;
		}

		public JButton(GUIButton button) : base(button, "button", string.Empty)
		{
			if (button.textLabel != null)
			{
				label = new JLabel(button.textLabel);
			}
		}

		public override ElementType ET
		{
			get { return ElementType.Button; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiButton(this);
		}

		public override CustomGUIElement GetGUIElement()
		{
			GUIButton button = new GUIButton(ResourceLoader.Load<Texture2D>(normalTexture), ResourceLoader.Load<Texture2D>(pressedTexture), ResourceLoader.Load<Texture2D>(overTexture), false, null, label.text);
			button.GetRect().Position = position;
			return button;
		}

		public GUIButtonNew CreateGUIButtonNew()
		{
			return new GUIButtonNew(this);
		}

		public GUIButtonNew CreateGUIButtonNew(SmartRect parent)
		{
			GUIButtonNew button = new GUIButtonNew(this);
			button.Parent = parent;
			return button;
		}
	}
}
