using System;
using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Vertical scroll bar on the right edge of a scrolling panel. The panel tells it how much
	/// content lies above, inside and below the view; the arrows and the wheel ask the panel to move
	/// by one item (onScroll), dragging the thumb asks for a position as a fraction of the content
	/// (onScrollPercent).
	/// </summary>
	public class Scroller : GuiPanel
	{
		private const float Width = 16f;

		public float invisibleBeforeHeight;
		public float visibleHeight;
		public float invisibleAfterHeight;
		public float previousItemHeight;
		public float nextItemHeight;
		public Action<int> onScroll;
		public Action<float> onScrollPercent;

		private readonly GuiButton upButton = new GuiButton(string.Empty, "GUI/Common/scroll_up");
		private readonly GuiButton downButton = new GuiButton(string.Empty, "GUI/Common/scroll_down");
		private readonly GuiColoredBox line = new GuiColoredBox(Options.BackgroundColor);
		private readonly GuiColoredBox thumb = new GuiColoredBox(Options.NormalColor);
		private bool dragging;
		private float grabOffset;

		public Scroller()
		{
			Size = new Vector2(Width, 0);
			Align = Align.UpRight;
			MatchParentHeight = true;
			upButton.Size = downButton.Size = new Vector2(Width, Width);
			upButton.Pressed = ScrollUp;
			downButton.Pressed = ScrollDown;
			AddChild(line, Align.UpCenter);
			AddChild(thumb, Align.UpCenter);
			AddChild(upButton, Align.UpCenter);
			AddChild(downButton, Align.DownCenter);
		}

		public bool RenderScrollLines
		{
			get { return line.IsRendered; }
			set { line.IsRendered = value; }
		}

		private float Track
		{
			get { return Mathf.Max(0f, SizeY - 2f * Width); }
		}

		private float Total
		{
			get { return invisibleBeforeHeight + visibleHeight + invisibleAfterHeight; }
		}

		// The thumb covers the visible share of the content, at the place of the hidden part above.
		public override void Reposition()
		{
			base.Reposition();
			float total = Total;
			bool scrollable = total > 0f && visibleHeight < total;
			thumb.IsRendered = scrollable;
			line.Size = new Vector2(2f, Track);
			line.PositionY = Width;
			if (scrollable)
			{
				thumb.Size = new Vector2(Width - 4f, Mathf.Max(4f, Track * visibleHeight / total));
				thumb.PositionY = Width + Track * invisibleBeforeHeight / total;
			}
		}

		public void ScrollUp()
		{
			if (onScroll != null && invisibleBeforeHeight > 0f)
			{
				onScroll(-1);
			}
		}

		public void ScrollDown()
		{
			if (onScroll != null && invisibleAfterHeight > 0f)
			{
				onScroll(1);
			}
		}

		public override bool MouseDown(float2 position, KeyCode key)
		{
			if (key == KeyCode.Mouse0 && thumb.IsRendered && thumb.Contains(position))
			{
				dragging = true;
				grabOffset = position.y - thumb.Rect.y;
				return true;
			}
			return base.MouseDown(position, key);
		}

		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			if (dragging && onScrollPercent != null && Track > 0f)
			{
				float top = position.y - grabOffset - (Rect.y + Width);
				onScrollPercent(Mathf.Clamp01(top / Track));
			}
			return base.MouseMove(position, previousPosition);
		}

		public override bool MouseUp(float2 position, KeyCode key)
		{
			dragging = false;
			return base.MouseUp(position, key);
		}
	}
}
