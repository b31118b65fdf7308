/*
 * Copies a GuiInputTextBox's look and input limits into plain public fields so they can be
 * serialized. Convert2Gui turns them back by handing this object to the GuiInputTextBox
 * constructor.
 */
namespace BsgoEditor.GUIEditor
{
	using Gui;
	using UnityEngine;

	// Serializable Gui.GuiInputTextBox: the box's look and what it accepts.
	public class JInputTextBox : JElementBase
	{
		public JImage m_background;
		public string m_emptyStringMessage = string.Empty;
		public string m_fontPath = string.Empty;
		public int m_maxLength;
		public TextAnchor m_textAlignment;
		public int m_textCharactersAllowed;
		public Color m_textColor = Color.white;
		public float m_textPadding;

		public JInputTextBox() : base("inputtextbox") {}

		public JInputTextBox(GuiInputTextBox element) : base(element)
		{
			// The background is serialized as a nested JImage built from the box's background
			// image.
			m_background = new JImage(element.BackgroundImage);
			m_emptyStringMessage = element.EmptyStringMessage;
			// A missing font is stored as an empty string, the same as the field default, rather
			// than null.
			m_fontPath = element.Font == null ? string.Empty : element.Font.name;
			m_maxLength = element.MaxLength;
			m_textAlignment = element.Alignment;
			// The allowed-characters setting is kept as the integer value of its enum.
			m_textCharactersAllowed = (int)element.TextValuesAllowed;
			m_textColor = element.TextColor;
			m_textPadding = element.TextPadding;
		}

		public override GuiElementBase Convert2Gui()
		{
			return new GuiInputTextBox(this);
		}
	}
}
