using BsgoEditor.GUIEditor;

using Gui.Core;

using UnityEngine;


namespace Gui
{
	/// <summary>
	/// Image element that draws a texture, optionally nine-sliced, cropped to a normalized source
	/// rect and tinted by an optional overlay color.
	/// </summary>
	[UseInGuiEditor]
	public class GuiImage : GuiElementBase
	{
		private Texture2D texture;
		/// <summary>
		/// Color of the overlay... must be white color!!!
		/// </summary>
		[Gui2Editor]
		public Color? OverlayColor = null;
		[Gui2Editor]
		private GuiElementPadding nineSliceEdge = new Rect(0, 0, 0, 0);
		private Rect sourceRect = new Rect(0, 0, 1, 1);
		private AnonymousDelegate UseTextureSize;
		private AnonymousDelegate NormalizeSourceRect;

		public GuiImage()
			: base(Vector2.zero, Vector2.zero)
		{
			UseTextureSize = SetToTextureSize;
			NormalizeSourceRect = SetSourceRectToNormalize;
		}

		public GuiImage(string texture)
			: this(ResourceLoader.Load<Texture2D>(texture))
		{
		}

		/// <summary>
		/// Element size starts at the texture's pixel size, or zero when the texture is null.
		/// </summary>
		public GuiImage(Texture2D texture)
			: base(Vector2.zero, texture == null ? Vector2.zero : new Vector2(texture.width, texture.height))
		{
			this.texture = texture;
			UseTextureSize = SetToTextureSize;
			NormalizeSourceRect = SetSourceRectToNormalize;
		}

		/// <summary>
		/// Copies share the texture and source rect, but the nine-slice edge gets its own padding
		/// object so editing one copy does not change the other.
		/// </summary>
		public GuiImage(GuiImage copy)
			: base(copy)
		{
			OverlayColor = copy.OverlayColor;
			nineSliceEdge = new GuiElementPadding(copy.nineSliceEdge);
			texture = copy.texture;
			sourceRect = copy.sourceRect;
			UseTextureSize = SetToTextureSize;
			NormalizeSourceRect = SetSourceRectToNormalize;
		}

		public GuiImage(JElementBase json)
			: base(json)
		{
			JImage properties = json as JImage;
			// A non-negative uniform padding wins over the per-edge nine-slice values; a negative
			// padding means the per-edge values are used.
			if (properties.padding >= 0)
			{
				float padding = properties.padding;
				nineSliceEdge = new Rect(padding, padding, padding, padding);
			}
			else
			{
				nineSliceEdge = properties.nineSliceEdge;
			}
			sourceRect = properties.sourceRect;

			UseTextureSize = SetToTextureSize;
			NormalizeSourceRect = SetSourceRectToNormalize;
			if (properties.texture != null)
			{
				// Used for debugging only
				if ((this.Parent is GuiTournamentSectorGreeting) == true)
				{
					UnityEngine.Debug.LogError("Loading: " + properties.texture);
				}

				// A texture path that fails to load falls back to the editor default image, so a
				// missing asset still shows something in the layout.
				Texture2D text = ResourceLoader.Load<Texture2D>(properties.texture);
				if (text == null)
				{
					text = UnityEngine.Object.Instantiate(ResourceLoader.Load<Texture2D>("GUI/Editor/editor_default_image"));
				}
				// Loading keeps the size read from layout data instead of resizing to the texture.
				SetTextureWithoutResize(text);
				// The name is set to the stored path even on fallback, so saving again writes the
				// original path rather than the default image's.
				texture.name = properties.texture;
			}
			if (properties.overlayColor != null)
			{
				OverlayColor = properties.overlayColor;
			}
			else
			{
				OverlayColor = null;
			}
		}

		/// <summary>
		/// Gets or sets the nine slice edge.
		/// </summary>
		/// <value>
		/// The nine slice edge.
		/// </value>
		public GuiElementPadding NineSliceEdge
		{
			get { return nineSliceEdge; }
			set { nineSliceEdge = value; }
		}

		/// <summary>
		/// Sets to size of the texture and notifies about the change
		/// </summary>
		private void SetToTextureSize()
		{
			SizeX = texture.width;
			SizeY = texture.height;
			if (WhenElementChanges != null)
			{
				this.WhenElementChanges();
			}
		}

		/// <summary>
		/// Gets or sets the source rect.
		/// </summary>
		/// <value>
		/// The source rect.
		/// </value>
		/// The rect is normalized in 0 (left or bottom) to 1 (right or top)
		[Gui2Editor]
		public Rect SourceRect { get { return sourceRect; } set { sourceRect = value; } }

		/// <summary>
		/// Sets to normalized size the source rect.
		/// </summary>
		private void SetSourceRectToNormalize()
		{
			// Example: a 50x20 element on a 100x40 texture gives a source width and height of 0.5
			// each. Needs a non-null texture of non-zero size.
			sourceRect.width = this.Size.x / texture.width;
			sourceRect.height = this.Size.y / texture.height;
		}

		/// <summary>
		/// Clones the element.
		/// </summary>
		/// <returns></returns>
		public override GuiElementBase CloneElement()
		{
			return new GuiImage(this);
		}

		public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
		{
			return new JImage(this);
		}


		/// <summary>
		/// In the editor a missing texture is replaced by the default image so the element stays
		/// visible and selectable.
		/// </summary>
		public override void EditorUpdate()
		{
			base.EditorUpdate();
			if (texture == null)
			{
				texture = ResourceLoader.Load<Texture2D>("GUI/Editor/editor_default_image");
			}
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
			// Draws only on Repaint; IMGUI calls this for layout and input events too.
			if (Event.current.type == EventType.Repaint)
			{
				Draw();
			}
		}

		public override void Draw()
		{
			base.Draw();
			if (texture == null)
			{
				return;
			}
			// A null overlay color leaves the texture untinted.
			DrawElement.DrawTexture(texture, Rect, nineSliceEdge, sourceRect, OverlayColor, false);
		}

		/// <summary>
		/// Gets or sets the texture.
		/// </summary>
		/// <value>
		/// The texture.
		/// </value>
		[Gui2Editor]
		public Texture2D Texture
		{
			get { return texture; }
			set
			{
				if (value != null && value.name == "GUI/Editor/editor_default_image")
				{
					UnityEngine.Debug.LogError("Trying to set the text to the default texture");
				}

				if (texture == value) { return; }
				texture = value;
				// Assigning a different texture resizes the element to its pixel size, or to zero
				// for null; use SetTextureWithoutResize to keep the current size.
				Vector2 size = texture == null ? Vector2.zero : new Vector2(texture.width, texture.height);
				if (!Size.Equals(size))
				{
					Size = size;
				}
			}
		}

		public string TexturePath
		{
			set
			{
				Texture = value == null ? null : ResourceLoader.Load<Texture2D>(value);
			}
		}

		/// <summary>
		/// Sets the texture without resize.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetTextureWithoutResize(Texture2D value)
		{
			if (texture == value)
			{
				return;
			}
			texture = value;
		}
	}
}
