/*
 * Draws one cell of a texture atlas cut into a grid of equal cells, each the size given at
 * construction. Setting Texture recounts the cells and resets the index to 0. Setting TextureIndex
 * recomputes the normalised source rect that Draw passes to Graphics.DrawTexture.
 */
using System;
using UnityEngine;

namespace Gui
{
	public class GuiAtlasImageBase : GuiElementBase
	{
		[Gui2Editor]
		public Color? OverlayColor;

		private Texture2D texture;
		private uint textureIndex;
		private uint cachedCount;

		[Gui2Editor(write=false)]
		private Vector2 cachedTextureSize;

		[Gui2Editor]
		private Rect cachedRectInTexture;

		public GuiAtlasImageBase(Vector2 textureSize) : this(null, textureSize)
		{
		}

		public GuiAtlasImageBase(Texture2D texture, Vector2 textureSize)
		{
			cachedTextureSize = textureSize;
			Size = cachedTextureSize;
			if (texture != null) {
				Texture = texture;
			}
		}

		public static readonly Vector2 smallSize = new Vector2(40, 35);
        public static readonly Vector2 middleSize = new Vector2(64, 64);
        public static readonly Vector2 bigSize = new Vector2(128, 128);
        public static readonly Vector2 skillIconSize = new Vector2(47,40);

		public override void Draw() {
            // Graphics.DrawTexture belongs only in the Repaint pass of OnGUI; OverlayColor, when
            // set, tints the cell.
            if (Event.current.type == EventType.Repaint && texture != null)
            {
				if (OverlayColor.HasValue)
				{
					Graphics.DrawTexture(Rect, texture, cachedRectInTexture, 0, 0, 0, 0, OverlayColor.Value);
				}
				else
				{
					Graphics.DrawTexture(Rect, texture, cachedRectInTexture, 0, 0, 0, 0);
				}
            }
 
            base.Draw();
        }

		[Gui2Editor(write=false)]
		public uint Count { get { return cachedCount; } }

        [Gui2Editor]
		public Texture2D Texture {
            get { return texture; }
			set {
                texture = value;
				cachedCount = (uint) GetImageCount(texture, cachedTextureSize);
				TextureIndex = 0;
            }
        }

		[Gui2Editor]
		public uint TextureIndex {
			get { return textureIndex; }
			set {
				// Wraps the index into range: with 8 cells, 9 becomes 1. With no cells the value
				// is kept as given.
				textureIndex = Count > 0 ? value % Count : value;
				cachedRectInTexture = CalcRectInTexture(textureIndex);
			}
        }

		private int GetImageCount(Texture2D texture, Vector2 imageSize) {
			if (texture == null) {
				return 0;
			}
			// Counts whole cells only: a 100 by 70 texture with 40 by 35 cells gives 2 by 2 = 4.
			int xCount = (int) (texture.width / imageSize.x);
			int yCount = (int) (texture.height / imageSize.y);
			return xCount * yCount;
		}

		private Rect CalcRectInTexture(uint index) {
			if (texture == null) {
				return new Rect();
			}
			// A texture that holds no whole cell gives Count 0, so any index throws here,
			// including the 0 that the Texture setter applies.
			if (index >= Count) {
				throw new ArgumentOutOfRangeException(GetType() + ": there is " + Count + " total images. You wanted to set " + index);
			}

			uint xCount = (uint) (texture.width / cachedTextureSize.x);
			uint yCount = (uint) (texture.height / cachedTextureSize.y);

			// column holds the grid row counted from the top and row holds the grid column;
			// texture coordinates start at the bottom, hence the flip in y. For a 160 by 70 atlas
			// of 40 by 35 cells, index 5 gives column 1, row 1 and the rect (0.25, 0, 0.25, 0.5).
			uint column = index / xCount;
			uint row = index - column * xCount;
			
			Rect rect = new Rect(
				(float) row / xCount,
			    1 - (float) (column + 1) / yCount,
			    cachedTextureSize.x / texture.width,
			    cachedTextureSize.y / texture.height
			);
			return rect;
		}
	}
}
