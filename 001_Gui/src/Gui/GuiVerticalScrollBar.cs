/*
 * Vertical scroll bar that pins itself to the right edge of its parent and spans the parent's
 * height minus padding. The arrows sit at the top and bottom, and the slide bar moves between
 * them. ElementHasChanged lays the bar out again and is run on element changes, on show and on
 * each editor update. ScrollAmount recomputes the track and slide bar length before clamping, then
 * places the slide bar. The slide bar length follows the ratio of visible to total content and has
 * a lower limit set by its nine-slice edges.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	public class GuiVerticalScrollBar : GuiScrollBarBase
	{
		#region Variables
		
		private const string mc_layoutPath = "GUI/_NewGui/layout/verticalScrollBarLayout";
		private const string mc_layoutPath_oldStyle = "GUI/_NewGui/layout/verticalScrollBarLayout_oldStyle";

		#endregion
		
		
		
		
		#region Constructors

		/// <summary>
		/// Picks the old-style or the default layout.
		/// </summary>
		public GuiVerticalScrollBar(bool useOldStyle)
		: base(useOldStyle ? mc_layoutPath_oldStyle : mc_layoutPath)
		{
			Initialize();
		}
		
		public GuiVerticalScrollBar()
		: base(mc_layoutPath)
		{
			Initialize();
		}
		
		public GuiVerticalScrollBar(GuiVerticalScrollBar copy)
		: base(copy)
		{
			Initialize();
		}
		
		public GuiVerticalScrollBar(JVerticalScrollBar json)
		: base(json)
		{
			Initialize();
		}

		#endregion



		#region Methods 
		
		public override GuiElementBase CloneElement()
		{
			return new GuiVerticalScrollBar(this);
		}

		public override JElementBase Convert2Json ()
		{
			return new JVerticalScrollBar(this);
		}

		public override void EditorDraw ()
		{
			float m_totalHeight = m_negativeScrollButton.ElementPaddingRect.height
								+ m_slideBar.ElementPaddingRect.height
								+ m_positiveScrollButton.ElementPaddingRect.height;
			
			
			// Nothing is drawn when the three buttons do not fit in the bar's height.
			if(m_totalHeight<=SizeY)
				base.EditorDraw();
		}

		public override void EditorUpdate ()
		{
			base.EditorUpdate ();

			this.ElementHasChanged();
		}

		private void Initialize()
		{
			WhenElementChanges = ElementHasChanged;

			StencilOn	= true;
		}

		public override void OnShow ()
		{
			base.OnShow ();
			if (WhenElementChanges!=null) WhenElementChanges();
			
		}

		public override void Draw ()
		{
			float m_totalHeight = m_negativeScrollButton.ElementPaddingRect.height
								+ m_slideBar.ElementPaddingRect.height
								+ m_positiveScrollButton.ElementPaddingRect.height;
			
			
			// Drawn only when the buttons fit and either AlwaysShow is set or the content is
			// taller than the bar.
			if(m_totalHeight<=SizeY)
				if(m_alwaysShow || SizeY < m_scrollDistance)
				    base.Draw ();
			
		}

		protected override void ScrollAmount(float amount)
		{
			// The track is recomputed first so the base clamp uses the current layout.
			this.CalculateSliderBar();
			base.ScrollAmount( amount );

			// The slide bar is placed under the negative arrow, plus that arrow's bottom padding,
			// plus the offset.
			m_slideBar.PositionY = m_negativeScrollButton.PositionY + m_negativeScrollButton.SizeY;
			m_slideBar.PositionY += m_negativeScrollButton.ElementPadding.Bottom + m_scrollPosition;

		}

		protected override void ElementHasChanged()
		{
			if(Parent!=null)
			{
				// Pins the bar to the parent's right edge inside the padding and stretches it to
				// the parent's height.
				Position					= new UnityEngine.Vector2(Parent.SizeX - SizeX - ElementPadding.Right, ElementPadding.Top);
				SizeY						= Parent.SizeY - ElementPadding.Top - ElementPadding.Bottom;
			}

			// The bar is as wide as the negative arrow including its padding.
			SizeX						= m_negativeScrollButton.ElementWithPaddingSizeX;
			
			m_positiveScrollButton.PositionY = SizeY - m_positiveScrollButton.SizeY - m_positiveScrollButton.ElementPadding.Bottom;
			
			m_slideBar.SizeX		 = SizeX - m_slideBar.ElementPadding.Left - m_slideBar.ElementPadding.Right;
			
			m_negativeScrollButton.PositionX = m_negativeScrollButton.ElementPadding.Left;
			m_positiveScrollButton.PositionX = m_positiveScrollButton.ElementPadding.Left;
			
			m_slideBar.PositionX = m_slideBar.ElementPadding.Left;
			
			this.ScrollAmount(0);
		}
		
		private void CalculateSliderBar()
		{
			// The track runs from below the negative arrow to above the positive arrow; with the
			// negative arrow at 0, height 16 and bottom padding 2, and the positive arrow at 182
			// with top padding 2, this gives 180 - 18 = 162, and slide bar padding of 1 and 1
			// leaves 160.
			m_sliderDistance  = m_negativeScrollButton.PositionY + m_negativeScrollButton.SizeY	+ m_negativeScrollButton.ElementPadding.Bottom;
			m_sliderDistance  = m_positiveScrollButton.PositionY - m_positiveScrollButton.ElementPadding.Top - m_sliderDistance;
			
			m_sliderDistance -= m_slideBar.ElementPadding.Top + m_slideBar.ElementPadding.Bottom;
			
			// The slide bar length is track times panel height over content length, capped at the
			// track; a track of 160, a height of 200 and content of 800 give 40.
			if(m_scrollDistance > 0) 
			     m_slideBar.SizeY = Mathf.Min(m_sliderDistance, m_sliderDistance * (SizeY/m_scrollDistance));
			else m_slideBar.SizeY = m_sliderDistance;
			
			// The slide bar is never shorter than its nine-slice top and bottom edges combined.
			m_slideBar.SizeY = Mathf.Max(m_slideBar.Image.NineSliceEdge.Top + m_slideBar.Image.NineSliceEdge.Bottom, m_slideBar.SizeY);
		}

		#endregion
			}
}
