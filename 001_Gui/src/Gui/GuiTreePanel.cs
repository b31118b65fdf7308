/*
 * Turns a layout's children into a collapsible group. Both constructors run Initialize, which
 * picks the header button, the background and the state images out of the existing children. Every
 * later change (the state, header visibility, the always-open flag, sub panels added or cleared)
 * calls ForceReposition, so Reposition stacks the sub panels again. Only elements passed to
 * AddSubPanel are stacked, hidden and indented; the other children keep their own places.
 */
using System.Collections.Generic;
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	/// <summary>
	/// Collapsible group: a header button with a state image (closed or open) over a background,
	/// and the sub panels listed below it, indented by ChildIndent, while the group is open.
	/// Pressing the header opens or closes it unless it is always open.
	/// </summary>
	public class GuiTreePanel : GuiPanel
	{
		/// <summary>
		/// The values index PanelStateImage: Closed picks image 0 and Open picks image 1, so state
		/// images past the second are never shown.
		/// </summary>
		public enum PanelState
		{
			Closed,
			Open
		}

		private readonly List<GuiElementBase> subPanels = new List<GuiElementBase>();
		private GuiImage backgroundImage;
		private GuiButton headerButton;
		private GuiImage[] panelStateImage;
		/// <summary>
		/// A group starts open until CurrentPanelState is set or the header is pressed.
		/// </summary>
		private PanelState currentPanelState = PanelState.Open;
		private bool isAlwaysOpen;
		private float animationLength;
		private float childIndent;
		private bool showHeaderInfo;
		private bool showBackground;

		public GuiTreePanel(JTreePanel json) : base(json)
		{
			isAlwaysOpen = json.m_isAlwayOpen;
			animationLength = json.m_animationLength;
			childIndent = json.m_childIndent;
			Initialize(json.m_showHeaderInfo, json.m_showBackground);
		}

		public GuiTreePanel(GuiTreePanel copy) : base(copy)
		{
			isAlwaysOpen = copy.isAlwaysOpen;
			animationLength = copy.animationLength;
			childIndent = copy.childIndent;
			Initialize(copy.showHeaderInfo, copy.showBackground);
		}

		// The description lists the background, the header button and the state images, in that
		// order, after the other children.
		private void Initialize(bool showHeader, bool showBack)
		{
			List<GuiImage> images = new List<GuiImage>();
			foreach (GuiElementBase child in Children)
			{
				// Only the first button becomes the header. Images are matched by exact type, so
				// subclasses of GuiImage are left out; for example, three plain images give one
				// background and two state images.
				if (child is GuiButton && headerButton == null)
				{
					headerButton = (GuiButton)child;
				}
				else if (child.GetType() == typeof(GuiImage))
				{
					images.Add((GuiImage)child);
				}
			}
			// With no image at all, the background is a new image that is never added as a child.
			backgroundImage = images.Count > 0 ? images[0] : new GuiImage();
			panelStateImage = images.Count > 1 ? images.GetRange(1, images.Count - 1).ToArray() : new GuiImage[0];
			// A layout without a button still gets a header, so HeaderButton, HeaderLabel and the
			// ShowHeaderInfo setter always have a button to use.
			if (headerButton == null)
			{
				headerButton = new GuiButton(string.Empty);
				AddChild(headerButton);
			}
			headerButton.Pressed = Toggle;
			ShowHeaderInfo = showHeader;
			ShowBackground = showBack;
			ForceReposition();
		}

		public GuiImage BackgroundImage
		{
			get { return backgroundImage; }
		}

		public GuiButton HeaderButton
		{
			get { return headerButton; }
		}

		public GuiLabel HeaderLabel
		{
			get { return headerButton.Label; }
		}

		public GuiImage[] PanelStateImage
		{
			get { return panelStateImage; }
		}

		public float AnimationLength
		{
			get { return animationLength; }
		}

		public float ChildIndent
		{
			get { return childIndent; }
		}

		public bool IsAlwaysOpen
		{
			get { return isAlwaysOpen; }
			set
			{
				isAlwaysOpen = value;
				ForceReposition();
			}
		}

		public bool ShowHeaderInfo
		{
			get { return showHeaderInfo; }
			set
			{
				showHeaderInfo = value;
				headerButton.IsRendered = value;
				ForceReposition();
			}
		}

		public bool ShowBackground
		{
			get { return showBackground; }
			set
			{
				showBackground = value;
				// Unlike the other setters, this one changes no layout, so it forces no
				// reposition.
				backgroundImage.IsRendered = value;
			}
		}

		public PanelState CurrentPanelState
		{
			set
			{
				currentPanelState = value;
				ForceReposition();
			}
		}

		private bool IsOpen
		{
			get { return isAlwaysOpen || currentPanelState == PanelState.Open; }
		}

		private void Toggle()
		{
			// While the group is always open, pressing the header changes nothing. Clearing
			// IsAlwaysOpen later leaves the group open only if its own state is Open.
			if (!isAlwaysOpen)
			{
				CurrentPanelState = currentPanelState == PanelState.Open ? PanelState.Closed : PanelState.Open;
			}
		}

		public void AddSubPanel(GuiElementBase panel)
		{
			subPanels.Add(panel);
			AddChild(panel);
			ForceReposition();
		}

		public void ClearSubPanels()
		{
			foreach (GuiElementBase panel in subPanels)
			{
				RemoveChild(panel);
			}
			subPanels.Clear();
			ForceReposition();
		}

		// Stacks the open sub panels under the header and sizes the group around them.
		public override void Reposition()
		{
			// Example: a shown header 30 high and two open sub panels 50 and 40 high place the
			// panels at y 30 and 80 and make the group 120 high. Closed, the group is 30 high;
			// closed with the header hidden, it is 0 high.
			float y = showHeaderInfo ? headerButton.ElementWithPaddingSizeY : 0f;
			for (int i = 0; i < panelStateImage.Length; i++)
			{
				panelStateImage[i].IsRendered = showHeaderInfo && i == (int)(IsOpen ? PanelState.Open : PanelState.Closed);
			}
			foreach (GuiElementBase panel in subPanels)
			{
				panel.IsRendered = IsOpen;
				if (IsOpen)
				{
					panel.Position = new Vector2(childIndent, y);
					y += panel.ElementWithPaddingSizeY;
				}
			}
			SizeY = y;
			// The background takes the new height before the base layout runs.
			backgroundImage.Size = Size;
			base.Reposition();
		}
	}
}
