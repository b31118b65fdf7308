/*
 * Keeps a full list of child elements and shows only a contiguous window of them inside an inner
 * vertical queue, with a scroller beside it. The scroller reports either a step delta or a
 * fraction of the total height, and both are turned into a start index for
 * ScrollerChangedAbsolute. That method refills the queue from the start index until the panel
 * height is used up, then tells the scroller the hidden heights before and after the window.
 * AddChild and RemoveChild change only the full list and force a reposition, which resizes the
 * queue and rebuilds the window. Elements outside the window are updated directly by this panel.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using Gui.Core;

namespace Gui
{
	public class GuiPanelVerticalScroll: GuiPanel
	{
		protected QueueVertical queue=new QueueVertical();
		protected Scroller scroller=new Scroller();
		
		/// <summary>
		/// The full ordered list of children; the queue only ever holds a slice of it, which is why
		/// Children returns this list and not the queue's.
		/// </summary>
		protected List<GuiElementBase> allElements=new List<GuiElementBase>( );
		/// <summary>
		/// Index of the first element in the window and the number of elements placed in the queue;
		/// only ScrollerChangedAbsolute sets them.
		/// </summary>
		private int shownStart;
		private int shownCount;
		
		public GuiPanelVerticalScroll ()
		{
			this.RequireBackRepositioning=true;
			scroller.onScroll=ScrollerChanged;
			scroller.onScrollPercent=ScrollerChangedAbsolutePercent;
			// base.AddChild is needed here because this class's AddChild override puts elements
			// into allElements instead of making them direct children.
			base.AddChild(scroller);
			queue.DrawSelection=true;
			queue.SelectionCutEdges=true;
			base.AddChild(queue);
			MouseTransparent = true;
		}

		protected virtual void ScrollerChanged(int delta)
		{
			// Keeps the start inside [0, Count-1]; for example, with 5 elements, start 3 and delta
			// +4 the start becomes 4, and an empty list gives 0.
			int newStart=Mathf.Clamp(shownStart +delta, 0, allElements.Count==0 ?0 : allElements.Count-1);
			ScrollerChangedAbsolute(newStart);
		
		}

		protected virtual void ScrollerChangedAbsolutePercent(float startPercent)
		{
			// The total comes from the heights last handed to the scroller, so it reflects the
			// previous window, not any size change made since.
			float totalHeight =scroller.invisibleBeforeHeight  + scroller.visibleHeight + scroller.invisibleAfterHeight;
			float height=0;
			int start;
			for (start = 0; start<allElements.Count; start++) 
			{
				// Stops at the first index whose preceding heights reach the target; with heights
				// 20, 20, 20 and percent 0.5, the target is 30, the heights so far run 0, 20, 40,
				// and start ends at 2.
				if (height>=startPercent*totalHeight)
					break;
				height+=allElements[start].SizeY;
			}
		
			ScrollerChangedAbsolute(start);
		}
		
		[Gui2Editor]
		public void ScrollToEnd()
		{
			if (allElements.Count==0)
				return ;
			float height=0;
			int i=allElements.Count-1;
			height=allElements[i].SizeY;
			// Walks back from the last element adding heights and stops at the first index where
			// the sum exceeds the panel height; ScrollerChangedAbsolute then clamps that index and
			// fills forward from it.
			for (i=allElements.Count-1; i>=0; i--) 
			{
				GuiElementBase element=allElements[i];
				height+=element.Size.y;
				if (height>SizeY)
					break;
			}
			ScrollerChangedAbsolute(i);
		}	
		
		public void ScrollToStart()
		{
			ScrollerChangedAbsolute(0);
		}
		private void ScrollerChangedAbsolute(int start)
		{
			shownStart=Mathf.Clamp(start, 0, allElements.Count==0 ?0 : allElements.Count-1);
			// Turned off only while the queue is emptied and refilled, and restored afterwards, so
			// the rebuild is not treated as removing the selected element.
			queue.DeselectWhenRemoved=false;
			queue.EmptyChildren();
			float height=0;
			int i;
			for (i=shownStart; i<allElements.Count; i++) 
			{
				GuiElementBase element=allElements[i];
				float      elementHeight=element.SizeY;
				// The first element of the window is always added even when it is taller than the
				// panel, so a non-empty list never shows an empty window.
				if (height+elementHeight<=SizeY || i==shownStart)
				{
					height+=elementHeight;
					queue.AddChild(element);
					// Delimiter spacing is added after every placed element, including the last
					// one.
					if (RenderDelimiters)
						height+=Space+queue.delimeterSize;
				}
				else
				{
					if (i==shownStart)
						height+=elementHeight;
					break;
				}
			}
			queue.DeselectWhenRemoved=true;
			// i is the index where the loop stopped, so the difference is the number of elements
			// placed in the queue.
			shownCount=(i-shownStart);
			UpdateScroller(height);
			OnScroll();
		}
		private void UpdateScroller(float  visibleHeight)
		{
			scroller.visibleHeight=visibleHeight;
			// CalculateElementsHeight returns 0 for an empty range, so shownStart 0 gives the
			// range (0, -1) and no hidden height before the window.
			scroller.invisibleBeforeHeight=CalculateElementsHeight(0, shownStart-1);
			scroller.invisibleAfterHeight=CalculateElementsHeight(shownStart+shownCount, allElements.Count-1);
			
			// Heights of the single element just after and just before the window, or 0 at the
			// ends.
			scroller.nextItemHeight=( (shownStart+shownCount)>=allElements.Count-1 				?0   :CalculateElementsHeight(shownStart+shownCount, shownStart+shownCount));
			scroller.previousItemHeight=shownStart==0							?0:    CalculateElementsHeight(shownStart-1               , shownStart-1);
			
			
			scroller.ForceReposition();
			
		}
		
		[Gui2Editor(write=false)]
		public int ShownStart {
			get { return shownStart; }
		}
		[Gui2Editor(write=false)]
		public int ShownCount {
			get { return shownCount; }
		}
		
		[Gui2Editor]
		public bool AutoSizeChildren {
			get { return queue.AutoSizeChildren; }
			set { queue.AutoSizeChildren=value; }
		}

		[Gui2Editor]
		public bool RenderScrollLines {
			get { return scroller.RenderScrollLines; }
			set { scroller.RenderScrollLines=value; }
		}
		[Gui2Editor]
		public bool RenderDelimiters {
			get { return queue.RenderDelimiters; }
			set { queue.RenderDelimiters=value; }
		}
		[Gui2Editor]
		public float Space {
			get { return queue.Space; }
			set { queue.Space=value; }
		}
		
		/// <summary>
		/// Sums an inclusive index range; a negative start, an end past the list, or start greater
		/// than end gives 0.
		/// </summary>
		protected float CalculateElementsHeight(int start, int end)
		{
			if (start<0 || end>=allElements.Count || start>end)
				return 0;
			float height=0;
			for (int i=start; i<=end; i++) 
			{
				height+=allElements[i].Size.y;
			}
			return height;
		}
		
		public override void Reposition()
		{
			// The queue gets the panel width minus the scroller width; ScrollerChanged(0) then
			// rebuilds the window at the current start for the new size.
			queue.Size=new Vector2(Size.x-scroller.Size.x, Size.y);
			ScrollerChanged(0);
			base.Reposition ();
		}
		
		public System.Collections.ObjectModel.ReadOnlyCollection<GuiElementBase> Queue
		{
			get { return queue.Children; }
		}

		public virtual void OnScroll()
		{
		}

		public override void AddChild (GuiElementBase ch)
		{
			// The element reaches the queue only when the forced reposition rebuilds the window.
			allElements.Add(ch);
			ForceReposition();
		}
		
		public override void RemoveChild (GuiElementBase ch)
		{
			allElements.Remove(ch);
			// Clears the selection if the removed element was the selected one.
			if (Selected==ch as GuiElementBase)
				Selected=null;
			
			ForceReposition();
		}

		public override System.Collections.ObjectModel.ReadOnlyCollection<GuiElementBase> Children
		{
			get { return allElements.AsReadOnly (); }
		}

		public override bool ScrollDown (float2 position)
		{
			scroller.ScrollDown();
			
			base.ScrollDown (position);
			// Always returns true, so the wheel event counts as handled by this panel.
			return true;
		}
		
		public override bool ScrollUp (float2 position)
		{
			scroller.ScrollUp();
			
			base.ScrollUp (position);
			return true;
		}
		
		public override void Update ()
		{
			base.Update ();
			// Elements inside the window are skipped here, since they sit in the queue; only those
			// before and after it are updated.
			for (int i=0; i<allElements.Count && i<shownStart; i++) 
			{
				allElements[i].Update();
			}
			for (int i=shownStart+shownCount; i<allElements.Count; i++) 
			{
				allElements[i].Update();
			}
		}
		
		public override void PeriodicUpdate ()
		{
			base.PeriodicUpdate ();
			for (int i=0; i<allElements.Count && i<shownStart; i++) 
			{
				allElements[i].PeriodicUpdate();
			}
			for (int i=shownStart+shownCount; i<allElements.Count; i++) 
			{
				allElements[i].PeriodicUpdate();
			}
		}

		public Action<ISelectable> OnSelectionChanged
		{
			get { return queue.OnSelectionChanged;}
			set { queue.OnSelectionChanged=value;}
	
		}
		
		public ISelectable Selected
		{
			get { return queue.Selected; }
			set { queue.Selected=value; }
		}
		
		public override bool MouseDown (float2 position, KeyCode key)
		{
			bool res=base.MouseDown (position, key);
			return res;
			
		}
	}
}
