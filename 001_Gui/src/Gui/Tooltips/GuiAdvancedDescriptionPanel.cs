/*
 * Gray word text on a nine-sliced background box, hidden and at zero height when its text is null
 * or empty. Call Wrap after SetText, because SetText turns wrapping back off.
 */
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedDescriptionPanel : GuiPanel
	{
		private readonly GuiLabel descriptionLabel;
		private const int PADDING = 6;

		public GuiAdvancedDescriptionPanel()
		{
      
			BackgroundImage = new GuiImage("GUI/Tooltips/BG_box_values");
			BackgroundImage.NineSliceEdge = new GuiElementPadding(16, 16, 16, 16);
			AddChild(BackgroundImage, Align.UpCenter);

			descriptionLabel = new GuiLabel(Options.fontEurostileTRegCon);
			descriptionLabel.Style.padding = new RectOffset(PADDING + 2, PADDING + 2, PADDING, PADDING);
			descriptionLabel.FontSize = 16;
			descriptionLabel.NormalColor = Color.gray;
			AddChild(descriptionLabel, Align.UpLeft);
			
		}

		public void SetText(string text)
		{
			descriptionLabel.WordWrap = false;
			descriptionLabel.Text = text;

			if (string.IsNullOrEmpty(text))
			{
				IsRendered = false;
			}
			else
			{
				IsRendered = true;
				ResizePanelToFitChildren();
			}
		}

		public void Wrap(float width)
		{
			descriptionLabel.WordWrap = true;
			// The label gets the given width less 35; for example, 300 gives a label 265 wide.
			descriptionLabel.SizeX = width - 35;
			ResizePanelToFitChildren();
		}

		public override void ResizePanelToFitChildren()
		{
			base.ResizePanelToFitChildren();
			if(!IsRendered)
			{
				SizeY = 0;
			}
			else
			{
				// A shown panel is trimmed 4 units below its fitted height, and a hidden one
				// reports zero.
				SizeY -= 4;
			}

		}

		public override bool IsRendered
		{
			get
			{
				return base.IsRendered;
			}
			set
			{
				base.IsRendered = value;
				if (!value)
				{
					SizeY = 0;
				}
			}
		}

	}
}
