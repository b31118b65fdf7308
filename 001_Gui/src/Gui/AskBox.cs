using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Modal question with OK and Cancel. With a time limit it cancels itself when the time runs out.
	/// </summary>
	public class AskBox : InfoBox
	{
		private readonly AnonymousDelegate onCancel;

		public AskBox(string text, AnonymousDelegate onOk)
			: this(text, 0f, onOk, null)
		{
		}

		public AskBox(string text, float timeout, AnonymousDelegate onOk, AnonymousDelegate onCancel)
			: base(text, onOk)
		{
			this.onCancel = onCancel;
			okButton.PositionX = -70;
			GuiButton cancelButton = new GuiButton("%$bgo.common.cancel%");
			cancelButton.Pressed = delegate
			{
				OnCancel();
				OnClose();
			};
			AddChild(cancelButton, Align.DownCenter, new Vector2(70, -20));
			if (timeout > 0f)
			{
				AddChild(new TimerSimple(timeout, cancelButton.Pressed));
			}
		}

		public void OnCancel()
		{
			if (onCancel != null)
			{
				onCancel();
			}
		}
	}
}
