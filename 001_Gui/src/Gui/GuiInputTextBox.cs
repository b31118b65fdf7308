/*
 * Single-line text entry drawn over a nine-sliced background image that it owns and draws first.
 * Each Draw passes the text through an IMGUI text area, filters the returned string by the
 * allowed-character flags, and raises OnTextChanged only when the filtered result differs. When
 * the box is empty and unfocused it shows a localized placeholder instead. Focus is tracked by a
 * per-instance control name: MouseDown requests focus by that name and Draw reads it back from
 * GUI.GetNameOfFocusedControl. Update saves the text while the box is unfocused, so Escape in
 * KeyDown can restore it.
 */
#region Using Declarations
using System;
using UnityEngine;
using BsgoEditor.GUIEditor;
#endregion

namespace Gui
{
	[UseInGuiEditor]
	public class GuiInputTextBox : GuiElementBase
	{
		#region Public Members

		[HideInInspector]
		public System.Action<string> OnTextChanged;

		[HideInInspector]
		public System.Action OnHitEnter;
		/// <summary>
		/// Counter shared by all instances. SetUniqueName appends it to each box's control name and
		/// then increments it, so names follow creation order and the first box gets
		/// TextBoxControl_0.
		/// </summary>
		private static int ms_uniqueID = 0;

		#endregion


		#region Protected Members

		GuiImage m_background;

		int m_maxLength = 32;

		/// <summary>
		/// Untranslated placeholder. LocalizeElement uses it as a translation key and copies it
		/// unchanged when no translation is found.
		/// </summary>
		string m_emptyStringMessage = "<Enter Text Here>";

		[HideInInspector]
		string m_localizedEmptyMessage = string.Empty;

		[HideInInspector]
		string m_text = string.Empty;

		bool focused = false;

		[HideInInspector]
		Rect m_textRect = new Rect();

		/// <summary>
		/// Horizontal inset applied to both sides of the text: a 200-wide Rect with padding 5 puts
		/// the text at x+5 with width 190.
		/// </summary>
		float m_textPadding = 5f;

		GUIStyle m_style = new GUIStyle();

		bool m_isActive = true;

		[HideInInspector]
		public string m_textboxControlName = string.Empty;

		/// <summary>
		/// Bit mask of allowed character classes, tested with IsTypeAllowed. Any value other than
		/// exactly Anything makes CleanupText filter every character.
		/// </summary>
		TextCharactersAllowed m_textCharactersAllowed = TextCharactersAllowed.Anything;

		/// <summary>
		/// Text as it was while the box was unfocused; Escape restores it.
		/// </summary>
		[HideInInspector]
		string m_lastStoredText = string.Empty;

		#endregion

		public GuiInputTextBox()
		{
			m_style.font = Options.FontEurostileT;
			m_style.fontSize = 12;
			m_style.normal.textColor = Options.NormalColor;
			m_style.wordWrap = false;
			m_style.alignment = TextAnchor.MiddleCenter;
			Size = new Vector2(200, 20);
			// The background is parented to this box and is drawn, updated and cached through this
			// box's own overrides.
			m_background = new GuiImage("GUI/_NewGui/Buttons/btn_enter_name_idle");
			m_background.NineSliceEdge = new Rect(4, 4, 4, 4);
			m_background.IsFullPanel = true;
			m_background.ElementPadding = new Rect();
			m_background.Parent = this;

			// SetUniqueName clears this flag again, as it does at the end of every constructor, so
			// a new box never has ConcurrentSpaces until TextValuesAllowed sets it.
			m_textCharactersAllowed &= ~TextCharactersAllowed.ConcurrentSpaces;

			SetUniqueName();
		}

		public GuiInputTextBox(GuiInputTextBox copy)
			: base(copy)
		{
			m_maxLength = copy.m_maxLength;
			m_emptyStringMessage = copy.m_emptyStringMessage;
			// The GUIStyle reference is shared with the source box, so font, alignment or color
			// changes made through either box affect both.
			m_style = copy.m_style;
			m_textPadding = copy.m_textPadding;
			OnTextChanged = copy.OnTextChanged;
			m_text = copy.m_text;
			m_textCharactersAllowed = copy.m_textCharactersAllowed;
			m_background = new GuiImage(copy.m_background);
			m_background.Parent = this;
			IsActive = copy.IsActive;

			SetUniqueName();
		}

		public GuiInputTextBox(JInputTextBox json)
			: base(json)
		{
			m_maxLength = json.m_maxLength;
			m_emptyStringMessage = json.m_emptyStringMessage;
			m_textPadding = json.m_textPadding;
			m_style = new GUIStyle();
			Font = (Font)ResourceLoader.Load(json.m_fontPath);
			Alignment = json.m_textAlignment;
			TextColor = json.m_textColor;
			// The flags are stored as an integer and cast back to the enum; SetUniqueName then
			// clears ConcurrentSpaces from them.
			m_textCharactersAllowed = (TextCharactersAllowed)json.m_textCharactersAllowed;
			m_background = new GuiImage(json.m_background);
			m_background.Parent = this;

			SetUniqueName();
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiInputTextBox(this);
		}

		public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
		{
			return new JInputTextBox(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
			m_background.EditorUpdate();
			// Keeps the Letters bit in step with the case bits. Either case flag sets it; with
			// neither set, Letters is cleared and CheckCharacter rejects every letter.
			if (IsTypeAllowed(TextCharactersAllowed.UpperCase) || IsTypeAllowed(TextCharactersAllowed.LowerCase))
			{
				m_textCharactersAllowed |= TextCharactersAllowed.Letters;
			}
			else
			{
				m_textCharactersAllowed &= ~TextCharactersAllowed.Letters;
			}
			if (string.IsNullOrEmpty(m_emptyStringMessage) == false)
			{
				LocalizeElement();
			}
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
			m_background.EditorDraw();
			m_textRect = Rect;

			m_textRect.x += m_textPadding;
			m_textRect.width -= m_textPadding * 2f;

			// With Editor we want to clip anything that's outside the bounds.
			DrawElement.BeginStencil(Rect, true, true);
			// In the editor the box always shows the placeholder, clipped to its Rect by the
			// stencil.
			DrawElement.DrawTextArea(m_localizedEmptyMessage, m_textRect, m_maxLength, m_style, m_textboxControlName);
			DrawElement.EndStencil();
		}

		public override void LocalizeElement()
		{
			// Translation needs a running game. Without one, or when the key has no translation,
			// the placeholder falls back to the raw message below.
			if (Game.Instance != null)
			{
				base.LocalizeElement();

				if (Game.Localization.TryGetTranslation(m_emptyStringMessage, out m_localizedEmptyMessage) == true)
				{
					return;
				}
			}
			m_localizedEmptyMessage = m_emptyStringMessage;
		}

		public string EmptyStringMessage
		{
			get { return m_emptyStringMessage; }
			set { m_emptyStringMessage = value; }
		}

		public float TextPadding
		{
			get { return m_textPadding; }
			set
			{
				m_textPadding = value;
			}
		}

		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value;
			}
		}

		public Font Font
		{
			set
			{
				m_style.font = value;
			}
			get
			{
				return m_style.font;
			}
		}

		public TextAnchor Alignment
		{
			set
			{
				m_style.alignment = value;
			}
			get
			{
				return m_style.alignment;
			}
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		/// <value>
		/// The color of the text.
		/// </value>
		public Color TextColor
		{
			get { return m_style.normal.textColor; }
			set { m_style.normal.textColor = value; }
		}

		/// <summary>
		/// Gets or sets the maximum length.
		/// </summary>
		/// <value>
		/// The maximum length.
		/// </value>
		public int MaxLength
		{
			get
			{
				return m_maxLength;
			}
			set
			{
				m_maxLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		/// <value>
		/// The background image.
		/// </value>
		public GuiImage BackgroundImage
		{
			get { return m_background; }
			set { m_background = value; }
		}


		public bool IsActive
		{
			get { return m_isActive; }
			set { m_isActive = value; }
		}

		public bool IsFocused
		{
			get
			{
				return focused;
			}
		}

		public TextCharactersAllowed TextValuesAllowed
		{
			set
			{
				m_textCharactersAllowed = value;
			}
			get
			{
				return m_textCharactersAllowed;
			}
		}

		#region Private Methods

		/// <summary>
		/// Builds the control name used to focus and query this box. It also clears
		/// ConcurrentSpaces, which is why every constructor ends by calling it.
		/// </summary>
		private void SetUniqueName()
		{
			m_textCharactersAllowed &= ~TextCharactersAllowed.ConcurrentSpaces;
			m_textboxControlName = "TextBoxControl_" + ms_uniqueID;
			++ms_uniqueID;
		}

		#endregion

		#region Implemented Abstract Memebers

		public override void OnShow()
		{
			base.OnShow();
			// Showing the box drops focus, so it reopens in the state where the placeholder can
			// appear.
			focused = false;
		}

		public override void DoCaching()
		{
			base.DoCaching();
			m_background.DoCaching();
		}

		public override void Update()
		{
			base.Update();
			m_background.Update();
			// Refreshes the placeholder translation only when it can be shown, that is, when the
			// box is unfocused and empty.
			if (IsFocused == false && string.IsNullOrEmpty(m_text))
			{
				LocalizeElement();
			}

			//Need to keep the text stored up to date for escape to work
			if (IsFocused == false)
			{
				m_lastStoredText = m_text;
			}
		}

		public override void Draw()
		{
			base.Draw();
			m_background.Draw();
			m_textRect = Rect;

			m_textRect.x += m_textPadding;
			m_textRect.width -= m_textPadding * 2f;

			if (IsActive == true)
			{
				// A focused or non-empty box edits the real text. The text area's result is
				// filtered and written back, and OnTextChanged receives it only when it differs,
				// so a rejected keystroke raises no event.
				if (IsFocused == true || string.IsNullOrEmpty(m_text) == false)
				{
					string drawnText = DrawElement.DrawTextArea(m_text, m_textRect, m_maxLength, m_style, m_textboxControlName);
					drawnText = CleanupText(drawnText);
					bool changed = drawnText != m_text;
					m_text = drawnText;
					if (changed == true && OnTextChanged != null)
					{
						OnTextChanged(m_text);
					}
				}
				else
				{
					// The placeholder is drawn under the same control name and the returned string
					// is discarded, so the placeholder never becomes the text.
					DrawElement.DrawTextArea(m_localizedEmptyMessage, m_textRect, m_maxLength, m_style, m_textboxControlName);
				}

				// Focus is read back from IMGUI only while there is text; with empty text it stays
				// as MouseDown last set it.
				if (string.IsNullOrEmpty(m_text) == false)
				{
					focused = GUI.GetNameOfFocusedControl() == m_textboxControlName;
				}
			}
			else
			{
				// An inactive box draws a plain label instead of an editable area and always
				// reports unfocused.
				if (string.IsNullOrEmpty(m_text))
				{
					DrawElement.DrawLabel(m_localizedEmptyMessage, m_textRect, m_style, null);
					focused = false;
				}
				else
				{
					DrawElement.DrawLabel(m_text, m_textRect, m_style, null);
					focused = false;
				}
			}
		}

		public override bool MouseDown(float2 position, KeyCode key)
		{
			bool contains = Contains(position);
			// Only a left click inside the Rect takes focus; a click outside, or with another
			// button, drops it. The event counts as handled only if it landed inside and the base
			// also handled it.
			if (contains == true && key == KeyCode.Mouse0)
			{
				GUI.SetNextControlName(m_textboxControlName);
				GUI.FocusControl(m_textboxControlName);
				focused = true;
			}
			else
			{
				focused = false;
			}
			return contains && base.MouseDown(position, key);
		}

		public override bool MouseUp(float2 position, KeyCode key)
		{
			return Contains(position) && base.MouseUp(position, key);
		}

		public override bool KeyUp(KeyCode key, Action action)
		{
			base.KeyUp(key, action);
			// The base result is ignored, and the key counts as handled exactly while the box is
			// focused.
			return IsFocused;
		}

		public override bool KeyDown(KeyCode key, Action action)
		{
			// Enter is checked without looking at focus, so OnHitEnter fires whether or not the
			// box is focused. Escape replaces the text with the copy Update saved before focus,
			// which throws away the edit.
			if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
			{
				if (OnHitEnter != null)
				{
					OnHitEnter();
				}
			}
			else if (key == KeyCode.Escape)
			{
				m_text = m_lastStoredText;
			}

			base.KeyDown(key, action);
			return IsFocused;
		}

		#endregion

		#region Text Clean up

		/// <summary>
		/// Cleans up the text entered into the text box.
		/// </summary>
		/// <returns>The cleaned text.</returns>
		/// <param name="text">Text.</param>
		private string CleanupText(string text)
		{
			// Rebuilds the string one accepted character at a time. lastChar starts as a space and
			// changes only on accepted characters, so leading spaces are dropped when
			// ConcurrentSpaces is off. For example, with letters allowed and ConcurrentSpaces off,
			// "  a  b" keeps 'a', one space and 'b', giving "a b". The partial result goes through
			// Tools.RemoveNoLatinsButSpaces after every append.
			if (m_textCharactersAllowed != TextCharactersAllowed.Anything)
			{
				string t = string.Empty;
				char lastChar = ' ';
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					// CheckCharacter will only make the c lowercase / uppercase.
					if (CheckCharacter(ref c, lastChar == ' ') == true)
					{
						t += c;
						t = Tools.RemoveNoLatinsButSpaces(t);
						lastChar = c;
					}
				}

				return t;
			}
			return text;
		}

		/// <summary>
		/// Checks the character.
		/// </summary>
		/// <returns><c>true</c>, if character was 
		/// valid, <c>false</c> otherwise.</returns>
		/// <param name="c">C.</param>
		/// <param name="isLastCharASpace">If set to <c>true</c> the last character was a space.</param>
		private bool CheckCharacter(ref char c, bool isLastCharASpace)
		{
			// A space right after an accepted space is rejected unless ConcurrentSpaces is
			// allowed; any other space reaches the final check, which accepts it.
			if (c == ' ')
			{
				if (IsTypeAllowed(TextCharactersAllowed.ConcurrentSpaces) == false && isLastCharASpace == true)
				{
					return false;
				}
			}

			// Letters need the Letters flag, and their case is then forced: without UpperCase a
			// letter is lowered, and without LowerCase it is raised. For example, with only
			// Letters and UpperCase set, 'a' becomes 'A'; with both case flags off, ToLower then
			// ToUpper leaves the letter in uppercase.
			if (char.IsLetter(c))
			{
				if (IsTypeAllowed(TextCharactersAllowed.Letters))
				{
					if (IsTypeAllowed(TextCharactersAllowed.UpperCase) == false)
					{
						c = char.ToLower(c);
					}
					if (IsTypeAllowed(TextCharactersAllowed.LowerCase) == false)
					{
						c = char.ToUpper(c);
					}
					return true;
				}
				return false;
			}
			if (char.IsDigit(c))
			{
				return IsTypeAllowed(TextCharactersAllowed.Numbers);
			}
			// Any other character, punctuation included, needs the Symbols flag.
			return c == ' ' || IsTypeAllowed(TextCharactersAllowed.Symbols);
		}

		private bool IsTypeAllowed(TextCharactersAllowed allowed)
		{
			// True only when every bit of the given flag is set in the mask, so a flag made of
			// several bits needs all of them.
			return ((m_textCharactersAllowed & allowed) == allowed);
		}

		#endregion

	}
}
