/*
 * Forms a retained widget tree in which each element keeps a position and size relative to its
 * parent. Its screen rectangle is computed lazily and cached until a layout change or MarkCrude
 * marks it stale. During that computation, alignment and size type overwrite the stored position
 * or size using the parent's size. Keys travel down the chain of focused children, mouse presses
 * hit-test children from last to first and move focus, and moves raise enter and leave. Children
 * are drawn in list order, so later ones paint on top, which matches the reverse hit-test order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace BsgoEditor.GUI
{
	public class ElementBase
	{
		#region Hierarchy
		private ElementBase parent;
		/// <summary>
		/// Direct child that receives key and focus events. It is null when no child has focus.
		/// </summary>
		private ElementBase focused;
		private List<ElementBase> children = new List<ElementBase>();
		private float2 localPosition;
		private float2 localSize;
		private Rect cachedAbsoluteRect;
		/// <summary>
		/// True means cachedAbsoluteRect is stale. It starts true so that the first read computes
		/// the rect.
		/// </summary>
		private bool needRecalculate = true;
		private Align align;
		private SizeTypes sizeType;
		#endregion

		#region Construct
		public ElementBase(float left, float top, float width, float height)
		{
			localPosition = new float2(left, top);
			localSize = new float2(width, height);
		}

		public ElementBase(float width, float height) : this(0, 0, width, height) {}
		public ElementBase() : this(0, 0) {}
		#endregion

		#region ActiveStatus
		private bool enabled = true;
	
		public bool Enabled
		{
			get
			{
				return enabled;
			}

			set
			{
				enabled = value;
				// Re-enabling marks this element and all its descendants stale, so their rects are
				// recomputed on the next read or draw.
				if (enabled)
				{
					MarkCrude();
				}
			}
		}
		#endregion

		#region Children operations
		public void AddChild(ElementBase child)
		{
			// An element has at most one parent, so it is detached from its old parent before
			// being added here.
			if (child.parent != null)
			{
				child.parent.RemoveChild(child);
			}
			children.Add(child);
			child.parent = this;
			// Its cached rect was built against the old parent, or against none, so the whole
			// subtree must recompute.
			child.MarkCrude();
		}

		public void RemoveChild(ElementBase child)
		{
			this.children.Remove(child);
			child.parent = null;
			child.MarkCrude();
		}

		public ElementBase Parent
		{
			get { return parent; }
		}

		protected List<ElementBase> Children
		{
			get { return children; }
		}

	    public void ClearChildren()
	    {
	        foreach (var child in children)
	        {
	            child.parent = null;
                child.MarkCrude();
	        }

            children.Clear();
	    }
		#endregion

		#region Layout settings
		public Align Align
		{
			get { return align; }
			set
			{
				align = value;
				needRecalculate = true;
			}
		}

		public SizeTypes SizeType
		{
			get { return sizeType; }
			set
			{
				sizeType = value;
				needRecalculate = true;
			}
		}

		public float2 Position
		{
			get { return localPosition; }
			set
			{
				localPosition = value;
				needRecalculate = true;
			}
		}

        //  Returns new position: distance from parent center
        public float2 PositionFromParentCenter
        {
            get { return new float2(localPosition.x - parent.Size.x / 2 + Size.x / 2, localPosition.y - parent.Size.y / 2 + Size.y / 2); }
            set
            {
                localPosition = new float2(value.x + parent.Size.x / 2 - Size.x / 2, value.y + parent.Size.y / 2 - Size.y / 2);
                needRecalculate = true;
            }
        }

		public float2 Size
		{
			get { return localSize; }
			set
			{
				localSize = value;
				needRecalculate = true;
			}
		}

		public void SetSize(Size size)
		{
			localSize = new float2(size.width, size.height);
			needRecalculate = true;
		}
		#endregion

		#region Other
		public Rect AbsoluteRect
		{
			get
			{
				if (needRecalculate)
				{
					RecalculateCache();
				}
				return cachedAbsoluteRect;
			}
		}

		public virtual void MarkCrude()
		{
			// Propagates to every descendant because each child's absolute rect is built from its
			// parent's.
			needRecalculate = true;
			foreach (var child in children)
			{
				child.MarkCrude();
			}
		}

		public bool ContainsAbs(float2 point)
		{
			// Bounds are inclusive on every edge. With x at 10 and a width of 50, both 10 and 60
			// count as inside. Reading AbsoluteRect here may trigger a recalculation first.
			return
				point.x >= AbsoluteRect.x &&
				point.x <= AbsoluteRect.x + localSize.x &&
				point.y >= AbsoluteRect.y &&
				point.y <= AbsoluteRect.y + localSize.y;
		}

		protected virtual void RecalculateCache()
		{
			// Children are flagged before this rect changes, so none of them keeps a rect built on
			// the old one.
			foreach (var child in children)
			{
				child.MarkCrude();
			}
			cachedAbsoluteRect = CalculateAbsoluteCoordinates();
			needRecalculate = false;
		}

	    private Rect CalculateAbsoluteCoordinates()
		{
			// A root element ignores align and size type and uses its own values as screen
			// coordinates.
			if (parent == null)
			{
				return new Rect(localPosition.x, localPosition.y, localSize.x, localSize.y);
			}
			// Reading the parent's rect first brings it up to date. That includes a justified
			// parent's own size, which the code below reads through parent.Size.
			var parentCoordinates = parent.AbsoluteRect;

            // Justification overwrites the stored size with the parent's, so a value set through
            // Size is replaced on that axis at the next recalculation.
            switch (sizeType)
			{
				case SizeTypes.HJustified:
					localSize.x = parent.Size.x;
					break;
				case SizeTypes.VJustified:
					localSize.y = parent.Size.y;
					break;
				case SizeTypes.AllJustified:
					localSize = new float2(parent.Size.x, parent.Size.y);
					break;
			}

			// Align overwrites the stored position on its axes, and the Custom variants fix only x
			// while keeping y from Position. For example, a 200x200 child set to RightDown in an
			// 800x600 parent gets position (600, 400).
			switch (Align)
			{
				case Align.LeftUp:
					PosLeft();
					PosUp();
					break;
				case Align.LeftCenter:
					PosLeft();
					PosVCenter();
					break;
				case Align.LeftDown:
					PosLeft();
					PosDown();
					break;
				case Align.LeftCustom:
					PosLeft();
					break;
				case Align.CenterUp:
					PosHCenter();
					PosUp();
					break;
				case Align.Center:
					PosHCenter();
					PosVCenter();
					break;
				case Align.CenterDown:
					PosHCenter();
					PosDown();
					break;
				case Align.CenterCustom:
					PosHCenter();
					break;
				case Align.RightUp:
					PosRight();
					PosUp();
					break;
				case Align.RightCenter:
					PosRight();
					PosVCenter();
					break;
				case Align.RightDown:
					PosRight();
					PosDown();
					break;
				case Align.RightCustom:
					PosRight();
					break;
			}
			// Offsets the local position by the parent's top-left corner to get screen
			// coordinates.
			return new Rect(parentCoordinates.xMin + localPosition.x, parentCoordinates.yMin + localPosition.y, localSize.x, localSize.y);
		}

		private void PosLeft()
		{
			localPosition.x = 0;
		}

		private void PosUp()
		{
			localPosition.y = 0;
		}

		private void PosRight()
		{
			localPosition.x = parent.Size.x - localSize.x;
		}

		private void PosDown()
		{
			localPosition.y = parent.Size.y - localSize.y;
		}
		private void PosHCenter()
		{
			localPosition.x = (parent.Size.x - localSize.x) / 2;
		}

		private void PosVCenter()
		{
			localPosition.y = (parent.Size.y - localSize.y) / 2;
		}

		public override string ToString()
		{
			return GetType().ToString() + ": " + localPosition.ToString() + " " + localSize.ToString();
		}

		/// <summary>
		/// Subclasses draw themselves before calling this, so their children appear on top of them.
		/// </summary>
		public virtual void Draw()
		{
			if (needRecalculate)
			{
				RecalculateCache();
			}
			for (var i = 0; i < Children.Count; i++)
			{
				var element = Children[i];
				if (element.Enabled)
				{
					element.Draw();
				}
			}
		}
		#endregion

		#region Events

		public virtual void Update()
		{
			foreach (var element in Children.Where(element => element.Enabled))
			{
			    element.Update();
			}
		}

		/// <summary>
		/// Keys never go to the hovered element, only down the focus chain.
		/// </summary>
		public virtual void KeyDown(KeyCode key)
		{
			if (focused != null)
			{
				focused.KeyDown(key);
			}
		}

		public virtual void KeyUp(KeyCode key)
		{
			if (focused != null)
			{
				focused.KeyUp(key);
			}
		}
		
		public virtual bool OnMouseDownShouldFocusThere(float2 position)
		{
			return true;	
		}

		public virtual void OnMouseDown(KeyCode key, float2 position)
		{
			var found = false;
			// Scanning from last to first hits the topmost drawn child first, and only that child
			// receives the press.
			for (var i = Children.Count - 1; i >= 0; i--)
			{
				var child = Children[i];
				if (!child.Enabled)
				{
					continue;
				}
				// A child can decline through OnMouseDownShouldFocusThere, which lets the press
				// fall through to children beneath it.
				if (child.ContainsAbs(position) && child.OnMouseDownShouldFocusThere(position))
				{
					if (focused != child)
					{
						if (focused != null)
						{
							focused.OnFocusLeave(key, position);
						}
						focused = child;
						focused.OnFocusEnter(key, position);
					}
					found = true;
					child.OnMouseDown(key, position);
					break;
				}
			}
			// A press on empty space clears focus, so later keys reach no child.
			if (!found)
			{
				if (focused != null && focused.Enabled)
				{
					focused.OnFocusLeave(key, position);
				}
				focused = null;
			}
		}

		public virtual void OnFocusEnter(KeyCode key, float2 position)
		{
			if (focused != null && focused.Enabled)
			{
				focused.OnFocusEnter(key, position);
			}
		}

		public virtual void OnFocusLeave(KeyCode key, float2 position)
		{
			if (focused != null && focused.Enabled)
			{
				focused.OnFocusLeave(key, position);
			}
		}

		public virtual void OnMouseUp(KeyCode key, float2 position)
		{
			// Only the focused child gets a release, and only while the pointer is still over it.
			// Releases anywhere else are dropped.
			if (focused == null || !focused.Enabled)
			{
				return;
			}
			if (focused.ContainsAbs(position))
			{
				focused.OnMouseUp(key, position);
			}
		}

	    public virtual void OnMouseEnter(float2 positionAbs, float2 prevPosition)
		{
            for (var i = Children.Count - 1; i >= 0; i--)
            {
                var child = Children[i];
                if (!child.Enabled)
                {
                    continue;
                }
                if (child.ContainsAbs(positionAbs))
                {
                    child.OnMouseEnter(positionAbs, prevPosition);
                }
            }
		}

		public virtual void OnMouseLeave(float2 positionAbs, float2 prevPosition)
		{
			for (var i = Children.Count - 1; i >= 0; i--)
			{
				var child = Children[i];
				if (!child.Enabled)
				{
					continue;
				}
				if (child.ContainsAbs(prevPosition) && !child.ContainsAbs(positionAbs))
				{
					child.OnMouseLeave(positionAbs, prevPosition);
				}
			}
		}


		public virtual void OnMouseMove(float2 positionAbs, float2 prevPosition)
		{
			var childFound = false;
			for (var i = Children.Count - 1; i >= 0; i--)
			{
				var child = Children[i];
				if (!child.Enabled)
				{
					continue;
				}
				// Move and enter go only to the topmost child under the pointer. Leave is checked
				// on every enabled child, so overlapped children still see the pointer exit.
				if (!childFound && child.ContainsAbs(positionAbs))
				{
					childFound = true;
					child.OnMouseMove(positionAbs, prevPosition);
					if (!child.ContainsAbs(prevPosition))
					{
						child.OnMouseEnter(positionAbs, prevPosition); 
					}
				}
				if (child.ContainsAbs(prevPosition) && !child.ContainsAbs(positionAbs))
				{
					child.OnMouseLeave(positionAbs, prevPosition); 
				}
			}
		    	
		}

		public void SetFocus(ElementBase element)
		{
			if (element == null)
			{
				focused = null;
				return;
			}
			if (element == focused)
			{
				return;
			}
			// Only direct children can take focus, and anything else throws.
			if (!children.Contains(element))
			{
				throw new Exception("Element " + element + " doesn't belong to this GUI manager.");
			}
			// Moving the element to the end puts it on top for drawing and first in hit tests.
			// Unlike a click, this sends no OnFocusEnter or OnFocusLeave.
			children.Remove(element);
			children.Add(element);
			focused = element;
		}
		#endregion
	}
}
