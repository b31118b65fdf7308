/*
 * A textured push button with a centred text label as its child. Mouse enter, leave, down and up
 * events move it between three visual states, and Draw picks the matching texture each frame. A
 * mouse-up also fires OnClick with the released key.
 */
using UnityEngine;
using BsgoEditor;
using BsgoEditor.GUI;


namespace BsgoEditor.GUI
{
	public class Button : ElementBase
	{
		public enum State
		{
			Normal,
			Over,
			Pressed
		}
		
		/// <summary>
		/// Called from OnMouseUp with the released key; while it is null, a mouse-up changes only
		/// the visual state.
		/// </summary>
		public System.Action<KeyCode> OnClick;

		Texture2D normal;
		Texture2D pressed;
		Texture2D over;
		
		State state;

		Label label;

		/// <summary>
		/// The element's size comes from the normal texture, and the over and pressed textures are
		/// stretched into that same rect.
		/// </summary>
		public Button(string text, Texture2D normal, Texture2D pressed, Texture2D over)
			: base((float)normal.width, (float)normal.height)
		{
			this.normal = normal;
			this.pressed = pressed;
			this.over = over;
			Size = new float2(normal.width, normal.height);
			label = new Label(text);
			label.Align = BsgoEditor.GUI.Align.Center;
			AddChild(label);
		}

		public Label GetLabel()
		{
			return label;
		}

		public string Text
		{
			get { return label.GetText(); }
			set { label.SetText(value); }
		}

		public override void Draw()
		{
			switch (state) {
			case State.Normal:
				UnityEngine.GUI.DrawTexture(AbsoluteRect, normal);
				break;
			case State.Over:
				UnityEngine.GUI.DrawTexture(AbsoluteRect, over);
				break;
			case State.Pressed:
				UnityEngine.GUI.DrawTexture(AbsoluteRect, pressed);
				break;
			}
			
			base.Draw();
		}

		public override void OnMouseEnter(float2 positionAbs, float2 prevPosition)
		{			
			state = State.Over;
		}

		public override void OnMouseLeave(float2 positionAbs, float2 prevPosition)
		{
			state = State.Normal;
		
		}

		public override void OnMouseDown(KeyCode key, float2 position)
		{
			base.OnMouseDown (key, position);
			state = State.Pressed;
		}

		public override void OnMouseUp(KeyCode key, float2 position)
		{
			base.OnMouseUp (key, position);
			// Returns to Over rather than Normal; only OnMouseLeave brings the button back to
			// Normal.
			state = State.Over;
			
			if (OnClick != null)
			{
				OnClick(key);
			}
		}

		public override void OnMouseMove(float2 positionAbs, float2 prevPosition)
		{
			base.OnMouseMove (positionAbs, prevPosition);
		}
	}
}
