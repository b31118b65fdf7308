/*
 * Text label that shows a parsed copy of its text using a GUIStyle it owns. Setting Text stores
 * the raw string and runs Tools.ParseMessage into TextParsed. Changes to the parsed text, font,
 * size, wrap or alignment call ForceReposition, and Reposition resizes the element to the measured
 * text when AutoSize is on. Mouse enter and leave switch the style color between the over and
 * normal colors, while Update and EditorUpdate set it to the normal or inactive color according to
 * IsActive.
 */
using BsgoEditor.GUIEditor;

namespace Gui
{
	using UnityEngine;

	[UseInGuiEditor]
	public class GuiLabel : GuiElementBase, IDrawable
	{
		/// <summary>
		/// Default chain: the text "Label", FontBGM_BT at size 11, the normal color for both normal
		/// and over, and a blank inactive color.
		/// </summary>
		public GuiLabel()
			: this("Label")
		{
		}

		public GuiLabel(Font font)
			: this(string.Empty, font)
		{
		}

		public GuiLabel(Font font, int fontSize)
			: this(string.Empty, font, fontSize)
		{
		}

		public GuiLabel(Font font, bool wordWrap)
			: this(string.Empty, font)
		{
			WordWrap = wordWrap;
		}

		public GuiLabel(Font font, int fontSize, bool wordWrap)
			: this(string.Empty, font, fontSize)
		{
			WordWrap = wordWrap;
		}

		public GuiLabel(string text)
			: this(text, Options.FontBGM_BT, 11)
		{
		}

		/// <summary>
		/// Passing new Color() as the inactive color makes the full constructor derive one from the
		/// normal color.
		/// </summary>
		public GuiLabel(string text, Font font)
			: this(text, Options.NormalColor, Options.NormalColor, new Color(), font)
		{
		}

		public GuiLabel(string text, Font font, int fontSize)
			: this(text, Options.NormalColor, Options.NormalColor, new Color(), font)
		{
			FontSize = fontSize;
		}

		public GuiLabel(Color normalColor, Font font)
			: this(string.Empty, normalColor, font)
		{
		}

		public GuiLabel(Color normalColor, Font font, int fontSize)
			: this(string.Empty, normalColor, font)
		{
			FontSize = fontSize;
		}

		public GuiLabel(string text, Color normalColor, Font font)
			: this(text, normalColor, normalColor, new Color(), font)
		{
		}

		public GuiLabel(string text, Color normalColor, Color inactiveColor, Font font)
			: this(text, normalColor, normalColor, inactiveColor, font)
		{
		}

		private GUIStyle style = new GUIStyle();

		private string text;

		/// <summary>
		/// Color of font text style.
		/// </summary>
		[Gui2Editor]
		public Color? OverlayColor = null;

		[HideInInspector]
		private string textParsed;

		private Color normal;

		private Color over;

		/// <summary>
		/// On by default, so labels size themselves to their text unless this is turned off.
		/// </summary>
		private bool autoSize = true;

		[HideInInspector]
		private float inactiveDefaultAlpha = 0.25f;

		private Color inactiveColor;

		[HideInInspector]
		private bool isActive = true;

		private bool wordWrap;

		/// <summary>
		/// A Color with every channel zero counts as unset, and the inactive color becomes the
		/// normal color at inactiveDefaultAlpha: (1,1,1,1) gives (1,1,1,0.25). The size is measured
		/// last, after the font is assigned, and only when autoSize is on.
		/// </summary>
		public GuiLabel(string text, Color normalColor, Color overColor, Color inactiveColor, Font font)
		{
			Text = text;
			style.font = font;
			style.normal.textColor = normalColor;
			style.wordWrap = false;
			wordWrap = false;
			normal = normalColor;
			over = overColor;
			if (inactiveColor == new Color())
			{
				inactiveColor = new Color(normalColor.r, normalColor.g, normalColor.b, inactiveDefaultAlpha);
			}
			this.inactiveColor = inactiveColor;
			RecalculateTextSize();
		}

		public GuiLabel(GuiLabel copy)
			: base(copy)
		{
			text = copy.text;
			textParsed = copy.textParsed;
			normal = copy.normal;
			over = copy.over;
			inactiveColor = copy.inactiveColor;
			// The style is duplicated, so later font or color changes on the copy leave the source
			// label unchanged.
			style = new GUIStyle(copy.style);
			autoSize = copy.autoSize;
			wordWrap = copy.wordWrap;
		}

		public GuiLabel(JElementBase json)
			: base(json)
		{
			JLabel properties = json as JLabel;
			Text = properties.text;
			// A fresh style replaces the default one before the setters below write font, size,
			// alignment and wrap into it.
			style = new GUIStyle();
			Font = (Font)ResourceLoader.Load(properties.fontPath);
			FontSize = properties.fontSize;
			Alignment = properties.textAlignment;
			WordWrap = properties.useWordWrap;
			autoSize = properties.useAutoSize;
			NormalColor = properties.normalColor;
			OverColor = properties.overColor;
			InactiveColor = properties.inactiveColor;
		}

		/// <summary>
		/// Only stores the flag; the color change appears on the next Update or EditorUpdate.
		/// </summary>
		public bool IsActive
		{
			get { return isActive; }
			set
			{
				if (isActive != value)
				{
					isActive = value;
				}
			}
		}

		/// <summary>
		/// One instance shared by all labels; GetTextSize overwrites its text before each
		/// measurement.
		/// </summary>
		private static readonly GUIContent tempContent = new GUIContent();

		/// <summary>
		/// Clones the element.
		/// </summary>
		/// <returns></returns>
		public override GuiElementBase CloneElement()
		{
			return new GuiLabel(this);
		}

		public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
		{
			return new JLabel(this);
		}

		public override void LocalizeElement()
		{
			base.LocalizeElement();
			// A null raw text leaves the previous parsed text in place.
			if (text != null)
			{
				textParsed = Tools.ParseMessage(text);
			}
		}

		public override void EditorUpdate()
		{
			// Applies the wordWrap field through the setter when it differs from the style, so the
			// style and the field hold the same value.
			if (WordWrap != wordWrap)
			{
				WordWrap = wordWrap;
			}

			if (isActive == true)
			{
				style.normal.textColor = NormalColor;
			}
			else
			{
				style.normal.textColor = InactiveColor;
			}

			TextParsed = Tools.ParseMessage(text);
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
			DrawElement.BeginStencil(Rect, true, true);
			DrawElement.DrawLabel(textParsed, Rect, style, OverlayColor);
			DrawElement.EndStencil();
		}

		[Gui2Editor]
		public string Text
		{
			get { return text; }
			set
			{
				// Equal text returns early, so nothing is parsed again and no reposition is
				// requested.
				if (text == value) { return; }
				text = value;
				TextParsed = Tools.ParseMessage(value);
			}
		}

		[Gui2Editor]
		public string TextParsed
		{
			get { return textParsed; }
			set
			{
				if (textParsed == value)
				{
					return;
				}
				textParsed = value;
				// Every change to the displayed text requests a reposition, which lets auto size
				// follow the new text.
				ForceReposition();
			}
		}

		[Gui2Editor]
		public Font Font
		{
			get
			{
				return style.font;
			}
			set
			{
				style.font = value;
				ForceReposition();
			}
		}

		public int FontSize
		{
			get
			{
				return style.fontSize;
			}
			set
			{
				style.fontSize = value;
				ForceReposition();
			}
		}

		[Gui2Editor]
		public Color NormalColor
		{
			get { return normal; }
			set
			{
				normal = value;
				// The style color changes only when the normal color is the one currently shown.
				if (IsMouseOver == false)
				{
					style.normal.textColor = value;
				}
			}
		}

		[Gui2Editor]
		public Color OverColor
		{
			get { return over; }
			set
			{
				over = value;
				if (IsMouseOver == true)
				{
					style.normal.textColor = value;
				}
			}
		}

		public Color InactiveColor
		{
			get { return inactiveColor; }
			set { inactiveColor = value; }
		}

		/// <summary>
		/// Write-only: sets the normal, over and inactive colors and the current style color to one
		/// value.
		/// </summary>
		public Color AllColor
		{
			set
			{
				normal = over = inactiveColor = style.normal.textColor = value;
			}
		}

		[Gui2Editor]
		public bool WordWrap
		{
			get
			{
				return style.wordWrap;
			}
			set
			{
				style.wordWrap = wordWrap = value;
				ForceReposition();
			}
		}

		[Gui2Editor]
		public bool AutoSize
		{
			get { return autoSize; }
			set
			{
				autoSize = value;
				// Only turning AutoSize on repositions; turning it off keeps the current size.
				if (value == true)
				{
					ForceReposition();
				}
			}
		}

		[Gui2Editor]
		public TextAnchor Alignment
		{
			get
			{

				return style.alignment;
			}
			set
			{
				style.alignment = value;
				ForceReposition();
			}
		}

		public override void OnShow()
		{
			base.OnShow();
			// Showing the label resets it to the normal color, which drops any over color left
			// from a hover.
			style.normal.textColor = normal;
		}

		private void RecalculateTextSize()
		{
			if (autoSize == false)
			{
				return;
			}

			Size = GetTextSize();
		}

		/// <summary>
		/// With word wrap, the width stays at the current SizeX and the height is measured at that
		/// width, both truncated to whole pixels, so a SizeX of 120.7 gives a width of 120. Without
		/// word wrap, both dimensions come from CalcSize.
		/// </summary>
		public Vector2 GetTextSize()
		{
			tempContent.text = textParsed;

			Vector2 size;
			if (style.wordWrap == true)
			{
				size.x = (int)SizeX;
				size.y = (int)style.CalcHeight(tempContent, SizeX);
			}
			else
			{
				size = style.CalcSize(tempContent);
			}

			return size;
		}

		public override void Reposition()
		{
			base.Reposition();
			RecalculateTextSize();
		}

		public override void Update()
		{
			base.Update();
			// Each update sets the style color from IsActive alone, choosing the normal or the
			// inactive color.
			if (isActive == true)
			{
				style.normal.textColor = NormalColor;
			}
			else
			{
				style.normal.textColor = InactiveColor;
			}
		}

		public override void Draw()
		{
			base.Draw();
			DrawElement.DrawLabel(textParsed, Rect, style, OverlayColor);
		}

		public override void MouseEnter(float2 position, float2 previousPosition)
		{
			base.MouseEnter(position, previousPosition);
			style.normal.textColor = over;
		}

		public override void MouseLeave(float2 position, float2 previousPosition)
		{
			base.MouseLeave(position, previousPosition);
			style.normal.textColor = normal;
		}

		/// <summary>
		/// Replacing the style changes every text setting at once, and the new style is held by
		/// reference.
		/// </summary>
		public GUIStyle Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		public override string ToString()
		{
			string result = "GuiLabel: " + Name;
			result += "\nText: " + textParsed;
			result += "\nWordWrap == " + wordWrap;
			result += "\nAutoSize == " + autoSize;
			return result;
		}
	}
}
