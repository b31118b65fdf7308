/*
 * Places an EditField 5 units to the right of a caption label, positioned when Caption is set, and
 * relays the field's edits.
 */
using UnityEngine;

namespace BsgoEditor.GUI
{
	public class EditFieldWithCaption : ElementBase
	{
		public EditField.OnTextChanged onTextChanged;
		private Label caption = new Label(string.Empty);
		private EditField editField = new EditField();
		
		public EditFieldWithCaption()
		{
			// The lambda reads onTextChanged at call time, so a handler assigned after
			// construction still receives the edits.
			editField.onTextChanged = (string text) => {
				if (onTextChanged != null) {
					onTextChanged(text);
				}
			};
			
			AddChild(caption);
			AddChild(editField);
		}

		public string Caption
		{
			get { return caption.GetText(); }
			set
			{
				caption.SetText(value);
				editField.Position = new float2(caption.Size.x + 5, 0);
			}
		}
		
		public string Text
		{
			get { return editField.Text; }
			set { editField.Text = value; }
		}
	}
}
