using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Line drawn as a texture strip from the element's position, its length set by the size vector
	/// and its angle by the sign and ratio of that vector.
	/// </summary>
	public class GuiLine : GuiElementBase
	{
		private Texture2D texture;

		public GuiLine()
			: this(Options.BackgroundColor)
		{

		}

		public GuiLine(Color color)
		{
			Color = color;
		}

		/// <summary>
		/// Gets or sets the Color.
		/// </summary>
		/// <value>
		/// The Color.
		/// </value>
		[Gui2Editor]
		public Color Color
		{
			get
			{
				// Reads the color back from the first pixel of the cached texture for that color.
				return texture.GetPixel(0, 0);
			}
			set
			{
				texture = TextureCache.Get(value);
			}
		}

		private float thickness = 1;

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>
		/// The thickness.
		/// </value>
		[Gui2Editor]
		public float Thickness
		{
			get { return this.thickness; }
			set
			{
				this.thickness = value;
				ForceReposition();
			}
		}

		#region IDrawable As Implemented by GuiElement

		private Rect textureRext = new Rect();

		public override void Draw()
		{
			base.Draw();
			Matrix4x4 mtx = GUI.matrix;
			// Rotates the GUI matrix around the line's start point, then restores it so elements
			// drawn later are not rotated.
			GUIUtility.RotateAroundPivot(this.CalcAngle0to360CW(), new Vector2(this.Rect.x, this.Rect.y));
			GUI.DrawTexture(textureRext, texture);
			GUI.matrix = mtx;
		}

		public override void DoCaching()
		{
			base.DoCaching();
			// Example: a size of (3, 4) gives a strip 5 long, and thickness tall, before rotation.
			textureRext = new Rect(Rect.x, Rect.y, Size.magnitude, thickness);
		}

		private float CalcAngle0to360CW()
		{
			float dx = this.SizeX;
			float dy = this.SizeY;
			// A vertical line (dx of zero) gets angle 90 or 270 by the sign of dy; a zero-length
			// line gets angle 0.
			if (dx == 0)
			{
				if (dy > 0)
				{
					return 90.0f;
				}
				if (dy < 0)
				{
					return 270.0f;
				}
				return 0.0f;
			}

			// angle found in 0-90
			float a = Mathf.Atan(Mathf.Abs(dy) / Mathf.Abs(dx)) * Mathf.Rad2Deg;

			if (dx >= 0)
			{
				if (dy >= 0)
				{
					// angle is in 0-90
					return a;
				}
				// angle is in 270-360
				return 360.0f - a;
			}
			// dx < 0
			if (dy >= 0)
			{
				// angle is in 90-180
				return 180.0f - a;
			}
			// angle is in 180-270
			return 180.0f + a;
		}
		#endregion
	}
}
