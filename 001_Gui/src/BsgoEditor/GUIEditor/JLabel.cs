/*
 * Holds a label's text, font, size, alignment, wrapping and colours as plain fields, filled either
 * from a GuiLabel or from an older GUILabel. Convert2Gui passes the fields to a GuiLabel.
 * GetGUIElement builds a GUILabel whose font is loaded through ResourceLoader. CreateGUILabelNew
 * builds a GUILabelNew, optionally with a parent rect.
 */
namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	/// <summary>
	/// Serializable Gui.GuiLabel; also builds the labels of the panel toolkit.
	/// </summary>
	public class JLabel : JElementBase
	{
		public string text = string.Empty;
		/// <summary>
		/// This font is used only for labels created empty; both copying constructors overwrite it,
		/// with null when the source label has no font.
		/// </summary>
		public string fontPath = "GUI/Fonts/BGM BT";
		public int fontSize;
		public TextAnchor textAlignment = TextAnchor.MiddleCenter;
		public bool useWordWrap;
		public bool useAutoSize = true;
		public Color normalColor = Color.white;
		public Color overColor = Color.white;
		public Color inactiveColor = Color.gray;

		public JLabel() : base("label") {}

		/// <summary>
		/// element must be a GuiLabel. The font is stored by the resource path it was loaded from.
		/// </summary>
		public JLabel(GuiElementBase element) : base(element)
		{
			GuiLabel label = element as GuiLabel;
			text = label.Text;
			fontPath = label.Font != null ? label.Font.name : null;
			fontSize = label.FontSize;
			textAlignment = label.Alignment;
			useWordWrap = label.WordWrap;
			useAutoSize = label.AutoSize;
			normalColor = label.NormalColor;
			overColor = label.OverColor;
			inactiveColor = label.InactiveColor;
		}

		/// <summary>
		/// Only the style's font, size, alignment and wrap, plus the text and two colours, are read
		/// here, so useAutoSize and inactiveColor keep their field defaults (true and gray).
		/// </summary>
		public JLabel(GUILabel label) : base(label, "label", string.Empty)
		{
			text = label.GetText();
			fontPath = label.style.font != null ? label.style.font.name : null;
			fontSize = label.style.fontSize;
			textAlignment = label.style.alignment;
			useWordWrap = label.style.wordWrap;
			normalColor = label.GetNormalColor();
			overColor = label.GetOverColor();
		}

		public override ElementType ET
		{
			get { return ElementType.Label; }
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiLabel(this);
		}

		public override CustomGUIElement GetGUIElement()
		{
			// The inactive colour, alignment, word wrap and font size are not passed to this older
			// label.
			GUILabel label = new GUILabel(text, normalColor, overColor, ResourceLoader.Load<Font>(fontPath), null);
			label.GetRect().Position = position;
			return label;
		}

		public GUILabelNew CreateGUILabelNew()
		{
			return new GUILabelNew(this);
		}

		public GUILabelNew CreateGUILabelNew(SmartRect parent)
		{
			GUILabelNew label = new GUILabelNew(this);
			label.Parent = parent;
			return label;
		}
	}
}
