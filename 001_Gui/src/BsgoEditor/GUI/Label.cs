/*
 * Shows a single text string in a GUIStyle with the given color and font. It resizes itself to the
 * measured text whenever the text or font changes.
 */
using UnityEngine;

namespace BsgoEditor.GUI
{
	public class Label : ElementBase
	{
		string text;

		public Label(string text) : this(text, Color.white, Color.white, null) { }

		GUIStyle style = new GUIStyle();

		public Label(string text, Color normalColor, Color overColor, Font font)
		{
			style.normal.textColor = normalColor;
			style.font = font;

			SetText(text);
		}

		public void SetText(string text)
		{
            this.text = text;
			// The size comes from TextUtility using the style's font and font size, so the rect
			// fits the text without a layout pass.
			Size textSize = TextUtility.CalcTextSize(text, style.font, style.fontSize);
			SetSize(textSize);
		}

        public string GetText()
        {
            return text;
        }

        public string Text
        {
            get { return GetText(); }
            set { SetText(value); }
        }

		public void SetFont(Font font)
		{
			style.font = font;
			Size textSize = TextUtility.CalcTextSize(text, style.font, style.fontSize);
			SetSize(textSize);
		}

		public override void Draw()
		{
			UnityEngine.GUI.Label(AbsoluteRect, text, style);
			base.Draw();
		}
	}
}
