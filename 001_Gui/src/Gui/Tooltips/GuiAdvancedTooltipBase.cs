/*
 * Base for floating tooltip panels: a nine-sliced background with a stroke in the faction color,
 * placed at the mouse or to the right of the parent and kept inside the screen. RepositionPanel
 * runs on show and on every mouse move; it works in screen coordinates and converts to
 * parent-relative ones at the end. ForceReposition keeps the stroke matched to the background.
 * Mouse moves also record whether the pointer is over the tooltip, and only then pass the move on.
 */
using System.Linq;
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedTooltipBase : GuiPanel
	{
		public const	int 	MAX_TOOLTIP_WIDTH = 360;

		private Vector2         m_showPosition = new Vector2();
		private bool            m_useMousePosition = true;
		private readonly GuiImage backgroundStroke;

		/// <summary>
		/// True while the pointer is over the panel; set by a click inside it and updated by every
		/// mouse move.
		/// </summary>
		protected bool m_focusEnabled;

        protected GuiAdvancedTooltipBase()
		{
			m_backgroundImage = new GuiImage("GUI/Tooltips/BG_box1");
			m_backgroundImage.IgnoreOnLayout = true;
			m_backgroundImage.NineSliceEdge = new GuiElementPadding(new Rect(16, 16, 16, 16));
			m_backgroundImage.Name = mc_backgroundElementName;
			
			AddChild(m_backgroundImage);
			
			backgroundStroke = new GuiImage("GUI/Tooltips/BG_box1_stroke");
			backgroundStroke.IgnoreOnLayout = true;
			backgroundStroke.NineSliceEdge = new GuiElementPadding(new Rect(16, 16, 16, 16));
			backgroundStroke.OverlayColor = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
			
			AddChild(backgroundStroke);
		}

		/// <summary>
		/// The layout constructor creates no stroke, so ForceReposition skips it; a background is
		/// made only if the layout did not provide one.
		/// </summary>
		protected GuiAdvancedTooltipBase(string layout) : base(layout)
		{
			if (m_backgroundImage == null)
			{
				m_backgroundImage = new GuiImage("GUI/Tooltips/BG_box1");
			}
		}

		/// <summary>
		/// Copies only the layout path of copy.
		/// </summary>
		public GuiAdvancedTooltipBase(GuiAdvancedTooltipBase copy) : this(copy.LayoutPath)
		{
		}

		public bool HideManually { get; set; }

		public bool UseMousePosition
		{
			// A tooltip without a parent always follows the mouse, whatever was set.
			get { return m_useMousePosition || Parent == null; }

			set
			{
				m_useMousePosition = value;

				if (m_useMousePosition)
				{
                    m_showPosition = MouseSetup.MousePositionGui.ToV2();
				}
			}
		}

		public override void OnShow()
		{
			base.OnShow();
            RepositionPanel(MouseSetup.MousePositionGui.ToV2());
		}

		/// <summary>
		/// Example: screen 1920 wide, mouse x 1800 and width 300 give a right edge of 2100, so x
		/// becomes 1500; a tooltip anchored to its parent flips to the parent's left side instead.
		/// </summary>
		public void RepositionPanel(Vector2 mousePosition)
		{
			if (UseMousePosition)
			{
				m_showPosition = mousePosition;
			}
			else if (Parent != null)
			{
				m_showPosition.x = Parent.Rect.x + Parent.SizeX;
				m_showPosition.y = Parent.Rect.y;
			}

			Vector2 sceenSize	= new Vector2(Screen.width, Screen.height);
			Vector2 rightCorner	= m_showPosition + Size;

			if (rightCorner.x >= sceenSize.x)
			{
				if (UseMousePosition)
				{
					m_showPosition.x -= SizeX;
				}
				else
				{
					m_showPosition.x = Parent.Rect.x - SizeX;
				}
			}

			// Vertical overflow moves the tooltip up by the overflow, but never above y 0.
			// Example: y 900, height 300 and screen 1080 move it up 120, to 780.
			if (rightCorner.y > sceenSize.y)
			{
				float diff = rightCorner.y - sceenSize.y;
				m_showPosition.y -= Mathf.Min(diff, m_showPosition.y);
			}

			Position = m_showPosition;

			// Position is relative to the parent, so the parent's screen origin is subtracted.
			if (Parent != null)
			{
				PositionX -= Parent.Rect.x;
				PositionY -= Parent.Rect.y;
			}
		}

		public override void ForceReposition()
		{
			base.ForceReposition();

			if (backgroundStroke != null)
			{
				backgroundStroke.Size = m_backgroundImage.Size;
				backgroundStroke.Position = m_backgroundImage.Position;
			}
		}
		
		public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
		{
			if (Contains(mousePosition))
			{
				m_focusEnabled = true;
			}

			return base.OnMouseDown(mousePosition, mouseKey);
		}

		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			RepositionPanel(position.ToV2());
			m_focusEnabled = Contains(position);
			if (m_focusEnabled)
			{
				base.MouseMove(position, previousPosition);
			}

			// Returns whether the pointer is over the tooltip.
			return m_focusEnabled;
		}
	}
}
