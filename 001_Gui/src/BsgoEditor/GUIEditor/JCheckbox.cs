namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	/// <summary>
	/// Serializable Gui.GuiCheckbox: the textures of the unticked states and of the ticked ones
	/// (_x) by resource path, the tooltips for on, off and inactive, its image and label.
	/// </summary>
	public class JCheckbox : JElementBase
	{
		public string normalTexture;
		public string overTexture;
		public string pressedTexture;
		public string inactiveTexture;
		public string normalTexture_x;
		public string overTexture_x;
		public string pressedTexture_x;
		public string inactiveTexture_x;
		public string onToolTip = string.Empty;
		public string offToolTip = string.Empty;
		public string inactiveToolTip = string.Empty;
		public float gapSpace;
		public JImage image = new JImage();
		public JLabel label = new JLabel();

		public JCheckbox() : base("checkbox") {}

		public JCheckbox(GuiElementBase element) : base(element)
		{
			GuiCheckbox checkbox = element as GuiCheckbox;
			normalTexture = PathOf(checkbox.NormalTexture);
			overTexture = PathOf(checkbox.OverTexture);
			pressedTexture = PathOf(checkbox.PressedTexture);
			inactiveTexture = PathOf(checkbox.InactiveTexture);
			normalTexture_x = PathOf(checkbox.NormalXTexture);
			overTexture_x = PathOf(checkbox.OverXTexture);
			pressedTexture_x = PathOf(checkbox.PressedXTexture);
			inactiveTexture_x = PathOf(checkbox.InactiveXTexture);
			onToolTip = checkbox.OnToolTip;
			offToolTip = checkbox.OffToolTip;
			inactiveToolTip = checkbox.InactiveToolTip;
			gapSpace = checkbox.GapSpace;
			image = new JImage(checkbox.Image);
			label = new JLabel(checkbox.Label);
		}

		// Loaded textures are named after their resource path.
		private static string PathOf(Texture2D texture)
		{
			return texture != null ? texture.name : null;
		}

		public override ElementType ET
		{
			get { return ElementType.Checkbox; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiCheckbox(this);
		}
	}
}
