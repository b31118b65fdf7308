using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Modal message with an OK button. Shown over a panel it blocks that panel; shown alone it is
	/// a top-level dialog. OK, like closing, removes the box; OK then runs its handler.
	/// </summary>
	public class InfoBox : GuiModalDialog
	{
		private readonly AnonymousDelegate onOk;
		protected readonly GuiButton okButton = new GuiButton("%$bgo.common.ok%");

		public InfoBox(string text)
			: this(text, null)
		{
		}

		public InfoBox(string text, AnonymousDelegate onOk)
		{
			this.onOk = onOk;
			Size = new Vector2(400, 200);
			Align = Align.MiddleCenter;
			GuiLabel label = new GuiLabel(text, Options.FontBGM_BT, 14);
			label.WordWrap = true;
			label.SizeX = SizeX - 40;
			AddChild(label, Align.UpCenter, new Vector2(0, 40));
			okButton.Pressed = Ok;
			AddChild(okButton, Align.DownCenter, new Vector2(0, -20));
		}

		public void Show()
		{
			Game.RegisterDialog(this, true);
		}

		public void Show(GuiPanel parent)
		{
			parent.ShowModalDialog(this);
		}

		private void Ok()
		{
			Close();
			if (onOk != null)
			{
				onOk();
			}
		}

		protected override void Close()
		{
			if (Parent == null)
			{
				Game.UnregisterDialog(this);
			}
			else
			{
				base.Close();
			}
		}
	}
}
