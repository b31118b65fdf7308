/*
 * Adds a normal, over and pressed overlay tint to the image. Mouse events move a private
 * three-value state and copy the matching nullable color into OverlayColor, which the base Draw
 * passes to the texture draw. Each color setter stores its value and also writes it into
 * OverlayColor if its state is the current one, so the change shows without waiting for the next
 * mouse event.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	public class GuiImageActive : GuiImage
	{
		public GuiImageActive()
		{

		}

		/// <summary>
		/// Sets no texture, so the image starts at zero size and draws nothing until a texture is
		/// assigned.
		/// </summary>
		public GuiImageActive(Color? colorNormal, Color? colorOver, Color? colorPressed)
		{
			this.colorNormal = colorNormal;
			this.colorOver = colorOver;
			this.colorPressed = colorPressed;
		}

		public GuiImageActive(string texture)
			: base(texture)
		{

		}

		public GuiImageActive(Texture2D texture)
			: base(texture)
		{

		}

		private enum State
		{
			Normal,
			Over,
			Pressed,
		}

		private State state = State.Normal;
		private Color? colorNormal = null;		
		private Color? colorOver = null;
		private Color? colorPressed = null;

		[Gui2Editor]
		public Color? ColorNormal
		{
			get
			{
				return colorNormal;
			}
			set
			{
				colorNormal = value;
				if (state == State.Normal)
				{
					OverlayColor = value;
				}
			}
		}

		[Gui2Editor]
		public Color? ColorOver
		{
			get
			{
				return colorOver;
			}
			set
			{
				colorOver = value;
				if (state == State.Over)
				{
					OverlayColor = value;
				}
			}
		}

		[Gui2Editor]
		public Color? ColorPressed
		{
			get
			{
				return colorPressed;
			}
			set
			{
				colorPressed = value;
				if (state == State.Pressed)
				{
					OverlayColor = value;
				}
			}
		}

		public override void MouseEnter(float2 position, float2 previousPosition)
		{
			base.MouseEnter(position, previousPosition);
			OverlayColor = colorOver;
			state = State.Over;
		}

		public override void MouseLeave(float2 position, float2 previousPosition)
		{
			base.MouseLeave(position, previousPosition);
			OverlayColor = colorNormal;
			state = State.Normal;
		}

		public override bool MouseDown(float2 position, KeyCode key)
		{
			OverlayColor = colorPressed;
			state = State.Pressed;
			return base.MouseDown(position, key);
		}

		/// <summary>
		/// On release the state goes back to Over if the pointer is still on the element and to
		/// Normal if it is not.
		/// </summary>
		public override bool MouseUp(float2 position, KeyCode key)
		{
			OverlayColor = IsMouseOver ? colorOver : colorNormal;
			state = IsMouseOver ? State.Over : State.Normal;
			return base.MouseUp(position, key);
		}
	}
}
