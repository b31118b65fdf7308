namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	/// <summary>
	/// Serializable Gui.GuiImage. A padding of 0 or more is used on all four edges; a negative one
	/// leaves the edges to nineSliceEdge.
	/// </summary>
	public class JImage : JElementBase
	{
		public string texture;
		public int padding = -1;
		public GuiElementPadding nineSliceEdge = new GuiElementPadding();
		public Rect sourceRect = new Rect(0, 0, 1, 1);
		public Color? overlayColor;

		public JImage() : base("image") {}

		/// <summary>
		/// element must be a GuiImage. Loaded textures are named after their resource path.
		/// </summary>
		public JImage(GuiElementBase element) : base(element)
		{
			GuiImage image = element as GuiImage;
			texture = image.Texture != null ? image.Texture.name : null;
			nineSliceEdge = new GuiElementPadding(image.NineSliceEdge);
			sourceRect = image.SourceRect;
			overlayColor = image.OverlayColor;
		}

		public JImage(GUIImage image) : base(image, "image", string.Empty)
		{
			texture = image.texture != null ? image.texture.name : null;
			padding = image.Padding;
		}

		public override ElementType ET
		{
			get { return ElementType.Image; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiImage(this);
		}

		public override CustomGUIElement GetGUIElement()
		{
			GUIImage image = new GUIImage(ResourceLoader.Load<Texture2D>(texture), null);
			image.GetRect().Position = position;
			image.Padding = Mathf.Max(padding, 0);
			return image;
		}

		public GUIImageNew CreateGUIImageNew()
		{
			return new GUIImageNew(this);
		}

		public GUIImageNew CreateGUIImageNew(SmartRect parent)
		{
			GUIImageNew image = new GUIImageNew(this);
			image.Parent = parent;
			return image;
		}
	}
}
