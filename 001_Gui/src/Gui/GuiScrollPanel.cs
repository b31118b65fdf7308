using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	/// <summary>
	/// Panel whose layout children scroll under its scroll bar. The children (all but the bar) are
	/// moved into a content panel that is clipped to this panel and shifted by the bar.
	/// </summary>
	public class GuiScrollPanel : GuiPanel
	{
		private GuiPanel content = new GuiPanel();
		private GuiScrollBarBase scrollBar;

		public GuiScrollPanel(JScrollPanel json) : base(json)
		{
			StencilOn = true;
			scrollBar = Find<GuiScrollBarBase>();
			foreach (GuiElementBase child in new System.Collections.Generic.List<GuiElementBase>(Children))
			{
				if (child != scrollBar)
				{
					RemoveChild(child);
					content.AddChild(child);
				}
			}
			AddChildAt(content, 0);
			FollowScrollBar();
		}

		// Panels that hold a scroll panel copy it, so the copy keeps its content (the first child).
		public GuiScrollPanel(GuiScrollPanel copy) : base(copy)
		{
			StencilOn = true;
			content = (GuiPanel)Children[0];
			scrollBar = Find<GuiScrollBarBase>();
			FollowScrollBar();
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiScrollPanel(this);
		}

		private void FollowScrollBar()
		{
			if (scrollBar != null)
			{
				scrollBar.OnScroll = delegate { content.PositionY = -scrollBar.ScrollPosition; };
			}
			UpdateScrollDistance();
		}

		public override JElementBase Convert2Json()
		{
			return new JScrollPanel(this);
		}

		public T FindScrollChild<T>() where T : GuiElementBase
		{
			return content.Find<T>();
		}

		public T FindScrollChild<T>(string name) where T : GuiElementBase
		{
			return content.Find<T>(name);
		}

		public void AddScrollChild(GuiElementBase child)
		{
			content.AddChild(child);
			UpdateScrollDistance();
		}

		public void RemoveScrollChild(GuiElementBase child)
		{
			content.RemoveChild(child);
			UpdateScrollDistance();
		}

		// The bar scrolls over the part of the content that reaches below this panel.
		private void UpdateScrollDistance()
		{
			float bottom = 0f;
			foreach (GuiElementBase child in content.Children)
			{
				bottom = Mathf.Max(bottom, child.BottomRightCornerWithPadding.y);
			}
			float barWidth = scrollBar != null ? scrollBar.SizeX : 0f;
			content.Size = new Vector2(SizeX - barWidth, Mathf.Max(bottom, SizeY));
			if (scrollBar != null)
			{
				scrollBar.ScrollDistance = Mathf.Max(0f, bottom - SizeY);
			}
		}
	}
}
