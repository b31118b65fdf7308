/*
 * Variant that puts every element into the queue and scrolls by moving the queue up, with
 * stenciling on to clip it. The scroll position is the fraction -queue.PositionY divided by the
 * total element height, and the scroller's before, visible and after heights are derived from that
 * offset.
 */
using UnityEngine;
using Gui.Core;


namespace Gui
{
	public class GuiPanelVerticalScrollNonDynamic: GuiPanelVerticalScroll
	{

		public GuiPanelVerticalScrollNonDynamic()
		{
			this.StencilOn=true;
		}

		protected override void ScrollerChanged (int delta)
		{
			float all=AllElementsHeight();
			// Each step of delta is 40 units turned into a fraction of the total height; with a
			// total of 400, delta 1 gives 0.1.
			float deltaPercent=(all==0) ? 0 : ((float)40)/this.AllElementsHeight()*delta;
			
			
			// The upper bound keeps the last content at the bottom edge; with a total of 400 and a
			// panel height of 100 the fraction stops at 0.75.
			float startPercent=Mathf.Clamp( this.PercentagePosition()+deltaPercent, 0, (all==0) ? 0 : Mathf.Clamp01(1-this.SizeY/all) );
			
			this.ScrollerChangedAbsolutePercent(startPercent);
		}
		
		protected float PercentagePosition()
		{
			float all=AllElementsHeight();
			if (all==0) return 0;
			return -(queue.PositionY/all);
		}
		
		protected float AllElementsHeight()
		{
			return CalculateElementsHeight(0, allElements.Count-1);
		}
		
		protected override void ScrollerChangedAbsolutePercent (float percent)
		{
			queue.DeselectWhenRemoved=false;
			queue.EmptyChildren();
			for (int i=0; i<allElements.Count; i++) 
			{
				GuiElementBase element=allElements[i];
				
				queue.AddChild(element);
			}
			queue.DeselectWhenRemoved=true;
			float all=CalculateElementsHeight(0, allElements.Count-1);
			// Moves the queue up by the fraction times the total height.
			queue.PositionY=-Mathf.Max(0,all)*percent;
			UpdateScroller();
			OnScroll();
		}
		
		private void UpdateScroller()
		{
			float visibleHeight=Mathf.Min(AllElementsHeight(), SizeY);
			scroller.visibleHeight=visibleHeight;
			scroller.invisibleBeforeHeight=Mathf.Max(0, -queue.PositionY);
			scroller.invisibleAfterHeight=Mathf.Max(0, AllElementsHeight()-SizeY+queue.PositionY);
			scroller.ForceReposition();
			
		}


	}
}
