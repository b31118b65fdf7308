/*
 * Lists items under a localized, upper-cased header. Each AddItem call adds one icon-and-name row,
 * stacks it downward with a y cursor and grows the panel to fit.
 */
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedItemListPanel : GuiPanel
	{
		private readonly GuiLabel headerLabel;

		/// <summary>
		/// Until Clear runs, the first row starts at this offset; Clear moves the cursor just below
		/// the header.
		/// </summary>
		private float y = PADDING;
		private const int PADDING = 4;

		public GuiAdvancedItemListPanel(string header)
		{
      
			BackgroundImage = new GuiImage("GUI/Tooltips/BG_box_values");
			BackgroundImage.NineSliceEdge = new GuiElementPadding(16, 16, 16, 16);
			AddChild(BackgroundImage, Align.UpCenter);

			headerLabel = new GuiLabel(Options.fontEurostileTRegCon);
			headerLabel.Style.padding = new RectOffset(PADDING + 4, PADDING + 4, PADDING + 2, PADDING + 2);
			headerLabel.FontSize = 16;
			headerLabel.NormalColor = Color.gray;
			headerLabel.Text = BsgoLocalization.Get(header).ToUpper();
			AddChild(headerLabel, Align.UpLeft);

		}

		public void AddItem(GUICard item)
		{
      
			GuiImage icon = new GuiImage();
			item.SetGuiImage(ref icon, GuiAtlasImageBase.smallSize);
			AddChild(icon, Align.UpLeft, new Vector2(8, y));

			GuiLabel itemName = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
			itemName.Text = item.Name;
			itemName.AutoSize = false;
			itemName.SizeY = icon.SizeY;
			itemName.Alignment = TextAnchor.MiddleLeft;
			AddChild(itemName, Align.UpLeft, new Vector2(icon.BottomRightCornerWithPadding.x + PADDING, y));

			// The next row starts under this icon plus a 2-unit gap.
			y += icon.SizeY + 2;

			ResizePanelToFitChildren();

		}

		public void Clear()
		{
			// RemoveAll drops the background and header too, so both are added back before the
			// cursor is reset.
			RemoveAll();
			AddChild(BackgroundImage);
			AddChild(headerLabel, Align.UpLeft);
			y = headerLabel.BottomRightCornerWithPadding.y;

			ResizePanelToFitChildren();
		}
	}
}
