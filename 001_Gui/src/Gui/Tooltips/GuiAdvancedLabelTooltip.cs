/*
 * Shows one text label as a tooltip and wraps it only when it is too wide. SetText turns wrapping
 * off so each new text is first measured on one line, then ResizePanelToFitChildren clamps the
 * width before the base panel sizes itself.
 */
using System;
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedLabelTooltip : GuiAdvancedTooltipBase
	{
		private const string mc_labelName	= "label";

		private readonly GuiLabel           m_label;

		public GuiAdvancedLabelTooltip() : this(null)
		{
			IsRendered = false;
		}

		public GuiAdvancedLabelTooltip(string labelText)
		{
			m_label = new GuiLabel(labelText, Color.white, Options.fontEurostileTRegCon);
			m_label.FontSize = 16;
			m_label.Style.padding = new RectOffset(6, 6, 6, 2);

			AddChild(m_label);
			SetText(labelText);
		}

		public void SetText(string label)
		{
			m_label.WordWrap = false;
			m_label.Text = label;

			ResizePanelToFitChildren();
		}
			
		public override void ResizePanelToFitChildren()
		{
			float label_x = m_label.SizeX;
			const float maxSize = 360;

			// Example: an unwrapped width of 500 becomes 360, with wrapping on.
			if (label_x > maxSize)
			{
				m_label.WordWrap = true;
				m_label.SizeX = maxSize;
			}
			
			base.ResizePanelToFitChildren();
		}

		public override string ToString()
		{
			string description  = "Type: " + GetType();
				   description += "\nLabel: " + m_label.TextParsed;

			return description;
		}
	}
}
