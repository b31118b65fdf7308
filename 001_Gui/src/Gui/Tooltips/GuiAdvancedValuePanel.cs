/*
 * Key/value table for tooltips. Each AddEntry appends a row with the key on the left, the value in
 * a fixed column, an optional small icon and an optional gray max-level value, then advances a y
 * cursor and resizes. Max-level values stay hidden until ShowMaxLevelValues(true), and Clear
 * empties the rows and resets the cursor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gui.Tooltips
{
	internal class GuiAdvancedValuePanel : GuiPanel
	{
		private const int PADDING = 8;

		private int y = PADDING/2;

		private readonly List<GuiLabel> maxLevelLabels = new List<GuiLabel>();

		public GuiAdvancedValuePanel()
		{
			BackgroundImage = new GuiImage("GUI/Tooltips/BG_box_values");
			BackgroundImage.NineSliceEdge = new GuiElementPadding(12f, 12f, 12f, 12f);
			AddChild(BackgroundImage);

			FontSize = 16;
		}

		/// <summary>
		/// Gets or sets the font size for all the child items.
		/// Must be set BEFORE any of the AddEntry functions.
		/// </summary>
		/// <value>The size of the font.</value>
		public int FontSize { get; set; }

		public void AddEntry(string key, string value, Color color)
		{
			AddEntry(null, key, value, color);
		}

		public void AddEntry(Texture2D icon, string key, string value, Color color, string maxLevelValue = null)
		{
			GuiLabel attribute = CreateLabel(key, color);

			bool cut = false;
			// A key wider than 150 loses two characters per pass until it fits, then gets "..."
			// appended; a key that is already narrow enough is left untouched.
			while (attribute.SizeX > 150)
			{
				attribute.Text = attribute.Text.Substring(0, attribute.Text.Length - 2);
				cut = true;
			}
			if(cut)
			{
				attribute.Text += "...";
			}
			GuiLabel attributeValue = CreateLabel(value, color);

			AddChild(attribute, Align.UpLeft, new Vector2( PADDING, y));
			// Values line up in one column at x 188, whatever the key's length.
			AddChild(attributeValue, Align.UpLeft, new Vector2(190 - 2, y));

			if (icon != null)
			{
				GuiImage iconImage = new GuiImage(icon);
				iconImage.Size = new Vector2(12, 12);

				AddChild(iconImage, Align.UpLeft, new Vector2(attribute.BottomRightCornerWithPadding.x + 2, y + 2));
			}

			if (maxLevelValue != null)
			{
				GuiLabel upgradedAttributeValue = CreateLabel(maxLevelValue, Color.gray);
				AddChild(upgradedAttributeValue, Align.UpLeft, new Vector2(attributeValue.BottomRightCornerWithPadding.x + PADDING, y));
				maxLevelLabels.Add(upgradedAttributeValue);
			}

			// Rows overlap by 2 units, because the cursor advances by the key label's height minus
			// 2.
			y += (int)attribute.SizeY - 2;
			ResizePanelToFitChildren();
			// This hides every tracked max-level label after each add, including ones shown
			// earlier.
			ShowMaxLevelValues(false);
		}

		public void AddEntry(string key, string value)
		{
			AddEntry(key, value, Color.white);
		}

		public void ShowMaxLevelValues(bool show)
		{
			foreach (GuiLabel label in maxLevelLabels)
			{
				label.IsRendered = show;
			}
		}

		public void Clear()
		{
			RemoveAll();
			maxLevelLabels.Clear();
			AddChild(BackgroundImage);
			y = PADDING / 2;
		}

		private GuiLabel CreateLabel(string text, Color color)
		{
			// FontSize is read only when the label is created, so changing it later leaves
			// existing labels unchanged.
			return new GuiLabel(color,Options.fontEurostileTRegCon) {Text = text, FontSize = FontSize};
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
