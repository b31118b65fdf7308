/*
 * Editable text field drawn each frame with Unity's immediate-mode GUI.TextArea using its own
 * GUIStyle. Draw compares the returned string with the stored text and calls OnTextChanged when
 * they differ.
 */
using Gui.Core;
using UnityEngine;

namespace Gui
{
	public class GuiTextBox: GuiElementBase
	{

		[Gui2Editor()]
		public	int MaxSize=128;

		private string text=string.Empty;
		[Gui2Editor()]
		public string Text {
			get {
				return text;
			}
			set {
				text = value;
			}
		}
		[Gui2Editor()]
		public Font Font {
			get {
				return style.font;
			}
			set {
				style.font=value;
			}
		}

		[Gui2Editor()]
		public TextAnchor Alignment {
			get {
				return style.alignment;
			}
			set {
				style.alignment = value;
			}
		}
		
		public System.Action<string> OnTextChanged;
		
		/// <summary>
		/// Field initializers run before any constructor body, so style already exists when the
		/// constructors set it up.
		/// </summary>
		private GUIStyle style=new GUIStyle();
		
		/// <summary>
		/// The default chain ends in a field of width 100 and height 15.
		/// </summary>
		public GuiTextBox()
			: this( Options.FontBGM_BT)
		{
		}
		
		public GuiTextBox(float size):
			this( Options.FontBGM_BT, size)
		{
		}
		public GuiTextBox( Font font):
			
			this(font,100)
		{
		}
		public GuiTextBox( Font font, float size):
			
			this(font, new Vector2(size,15))
		{
		}		
		
		public GuiTextBox( Font font, Vector2 size)
		{

			
			style.font=font;
			style.fontSize=11;
			style.normal.textColor=Options.NormalColor;
			
			style.wordWrap=false;

			this.Size=size;
			

		}
		
		public override void Draw ()
		{
			base.Draw();	
			string t=GUI.TextArea(this.Rect,text, MaxSize,style);
			
			bool changed=(t!=text);
			
			text=t;
			if (changed && OnTextChanged!=null)
				OnTextChanged(text);
		}
		public override bool KeyUp(KeyCode key, Action action)
		{
			base.KeyUp (key, action);
			// Key presses always count as handled.
			return true;
		}

		public override bool KeyDown(KeyCode key, Action action)
		{
			base.KeyDown (key, action);
			return true;
		}
	}
}
