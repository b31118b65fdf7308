/*
 * A single-line text input that resizes itself to fit its text and reports each edit through
 * onTextChanged.
 */
using UnityEngine;

namespace BsgoEditor.GUI
{
	public class EditField : ElementBase
	{
		public delegate void OnTextChanged(string text);
		public OnTextChanged onTextChanged;
		
		string text;
		GUIStyle style;
		
		public EditField()
		{
			Text = string.Empty;
		}
		
		public string Text
		{
			get { return text; }
			set { SetText(value); }
		}

		void SetText(string str)
		{
			// Before the first Draw there is no style, so the text is stored without resizing, and
			// Draw then calls SetText again. The size is the measured text plus 6 on each axis, so
			// 40 by 14 becomes 46 by 20.
			if (style != null)
			{
				Size textSize = TextUtility.CalcTextSize(str, style.font, style.fontSize);
				Size textSizeFloat2 = new Size(textSize.width + 6, textSize.height + 6);
				SetSize(textSizeFloat2);
			}
			
			text = str;
		}
		
		public override void Draw()
		{
			if (style == null)
			{
				style = UnityEngine.GUI.skin.textArea;
				SetText(Text);
			}
			
			string newText = UnityEngine.GUI.TextField(AbsoluteRect, text, style);
			
			if (text != newText)
			{
				Text = newText;
				
				if (onTextChanged != null)
				{
					onTextChanged(newText);
				}
			}
			
			base.Draw();
		}
	}
}
