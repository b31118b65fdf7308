/*
 * A GUI element's rectangle, positioned relative to a parent and updated lazily. Setters store the
 * new value and call ForceReposition, which only sets dirty flags. Getters of position and size
 * run RepositionBase first if needed, which calls the virtual Reposition. The Rect getter then
 * caches the absolute screen rect through DoCaching: the aligned position plus the parent's
 * absolute origin. It also fires WhenElementChanges so that linked elements can react. Reflection
 * lists fields not marked HideInInspector, for editor display.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Gui
{
	public class SRect
	{
		[UnityEngine.HideInInspector]
		private SRect parent;
		[UnityEngine.HideInInspector]
		private bool requireBackRepositioning = false; // flag that needs recalculating rect, when other element calls DoCaching
		
		private string name = string.Empty;
		private string action = string.Empty;
		
		private UnityEngine.Vector2 position;
		private UnityEngine.Vector2 size;
		
		[UnityEngine.SerializeField]
		private Align align;
		
		[UnityEngine.HideInInspector]
		private UnityEngine.Rect absRect; // cached value to save GC.alloc
		[UnityEngine.HideInInspector]
		private bool needRecachingRect = true;
		[UnityEngine.HideInInspector]
		private bool needRepositioning = true;
		
		/// <summary>
		/// Starts as an empty delegate, so invoking it needs no subscriber.
		/// </summary>
		[UnityEngine.HideInInspector]
		public AnonymousDelegate WhenElementChanges = delegate () {};
		
		/// <summary>
		/// True while Reposition runs. It stops recursive repositioning and blocks dirty-marking
		/// during that call.
		/// </summary>
		[UnityEngine.HideInInspector]
		private bool repositioning = false;
		
		public SRect (GuiElementBase parent) : this(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, parent)
		{
			
		}
		
		public SRect(UnityEngine.Vector2 position, UnityEngine.Vector2 size) : this(position, size, null)
		{
		}
		
		public SRect(SRect copy)
		{
			this.parent = copy.parent;
			this.requireBackRepositioning = copy.requireBackRepositioning;
			this.name = copy.name;
			this.action = copy.action;
			this.align = copy.align;
			// The copy gets the same change handlers as the source. Its cache flags are set so it
			// recomputes on first use.
			this.WhenElementChanges = copy.WhenElementChanges;
			this.position = copy.position;
			this.size = copy.size;
			this.needRecachingRect = true;
			this.needRepositioning = true;
		}

		public SRect (BsgoEditor.GUIEditor.JElementBase json)
		{
			this.parent = null;
			// Goes through the property setters, which mark the element dirty; the parent is null
			// at this point, so nothing spreads upward.
			this.Position = json.position.ToV2();
			this.Size = json.size.ToV2();
			this.Name = json.name;
			this.action = json.action;
			this.align = json.alignment;
		}
		
		public SRect (UnityEngine.Vector2 position, UnityEngine.Vector2 size, GuiElementBase parent)
		{
			this.parent = parent;
			this.position = position;
			this.size = size;
		}
		
		public SRect (UnityEngine.Rect rect) : this(new UnityEngine.Vector2(rect.x, rect.y), 
		                                            new UnityEngine.Vector2(rect.width, rect.height),
		                                            null)
		{
			
		}

		[UnityEngine.HideInInspector]
		private List<MemberInfo> fieldMembers;
		[UnityEngine.HideInInspector]
		private bool getInheritedFields = true;
		public List<MemberInfo> GetFieldMembers(bool inherited)
		{
			// The cached list is rebuilt only when absent or when the inherited flag differs from
			// the previous call.
			if (fieldMembers == null || inherited != getInheritedFields)
			{
				fieldMembers = new List<MemberInfo>();
				FillFieldMemberList(inherited);
				getInheritedFields = inherited;
			}
			return fieldMembers;
		}
		
		private void FillFieldMemberList(bool inherited)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			
			Type type = GetType();
			// Walks from the runtime type up through SRect itself; the loop stops at SRect's base
			// type.
			while (type != typeof(Gui.SRect).BaseType)
			{
				MemberInfo[] members = type.FindMembers(MemberTypes.Field, flags, null, null);
				// Fields are added in reverse within each type, so the final Reverse gives
				// base-class fields first in declared order. For example, a subclass with d1 and
				// d2 over SRect's s1 and s2 collects d2, d1, s2, s1, which reverses to s1, s2, d1,
				// d2.
				for (int i = members.Length - 1; i >= 0; i -= 1)
				{
					if (members[i] is FieldInfo)
					{
						Attribute[] atts = Attribute.GetCustomAttributes(members[i], true);
						bool type_add = true;
						for (int j = 0; j < atts.Length; j++)
						{
							if (atts[j] is UnityEngine.HideInInspector)
							{ type_add = false; }
						}
						if (type_add)
						{ fieldMembers.Add(members[i]); }
					}
				}
				
				// Get resources from the parent class
				type = type.BaseType;
				// Without inherited, only the runtime type's own fields are listed.
				if (!inherited)
				{
					break;
				}
			}
			
			fieldMembers.Reverse();
		}
		
		public virtual void LocalizeElement()
		{
		}
		
		public SRect Parent
		{
			get
			{ return parent; }
			set
			{
				parent = value;
				// A new parent changes the reference frame, so the element is marked dirty.
				this.ForceReposition();
			}
		}
		
		[Gui2Editor]
		public bool RequireBackRepositioning
		{
			get
			{ return requireBackRepositioning; }
			set
			{ requireBackRepositioning = value; }
		}

		[Gui2Editor]
		public Gui.Align Align
		{
			get
			{
				return align;
			}
			set
			{
				if (align != value)
				{
					align = value;
					this.ForceReposition();
				}
			}
		}

		[Gui2Editor]
		public virtual UnityEngine.Vector2 Position
		{
			get
			{
				// Reading triggers any pending reposition, so subclasses can fix values in
				// Reposition before they are returned.
				if (needRepositioning)
				{ this.RepositionBase(); }
				return position;
			}
			set
			{
				// Equal values are ignored, so writing the same position does not dirty the
				// element.
				if (!position.Equals(value))
				{
					position = value;
					this.ForceReposition();
				}
			}
		}
		
		public float PositionX
		{
			get
			{
				if (needRepositioning)
				{ this.RepositionBase(); }
				return position.x;
			}
			set
			{
				if (position.x != value)
				{
					position.x = value;
					this.ForceReposition();
				}
			}
		}
		
		public float PositionY
		{
			get
			{ 
				if (needRepositioning)
				{ this.RepositionBase(); }
				return position.y;
			}
			set
			{ 
				if (position.y != value)
				{
					position.y = value;
					this.ForceReposition();
				}
			}
		}
		
		public UnityEngine.Vector2 PositionCenter
		{
			get
			{
				return Position + Size/2.0f;
			}
			set
			{
				// Keeps the size and moves the position so the center lands on the given point.
				Position = value - Size/2.0f;
			}
		}

		[Gui2Editor]
		public UnityEngine.Vector2 Size
		{
			get
			{
				if (needRepositioning)
				{ this.RepositionBase(); }
				return size;
			}
			set
			{
				if (!size.Equals (value))
				{
					size = value;
					this.ForceReposition();
				}
			}
		}
		
		public float SizeX
		{
			get
			{
				if (needRepositioning)
				{ this.RepositionBase(); }
				return size.x;
			}
			set
			{
				if (size.x != value)
				{
					size.x = value;
					this.ForceReposition();
				}
			}
		}
		
		public float SizeY
		{
			get
			{
				if (needRepositioning)
				{ this.RepositionBase(); }
				return size.y;
			}
			set
			{
				if (size.y != value)
				{
					size.y = value;
					this.ForceReposition();
				}
			}
		}

		[Gui2Editor]
		public string Name
		{
			get
			{ return name; }
			set
			{ name = value; }
		}

		[Gui2Editor]
		public string ActionString
		{
			get
			{ return action; }
			set
			{ action = value; }
		}

		protected virtual void EnsurePositioned()
		{
			if (needRepositioning)
			{ this.RepositionBase(); }
			// The change handlers fire only when the cached rect is recomputed, not on every read.
			if (needRecachingRect)
			{
				DoCaching();
				if (WhenElementChanges != null)
				{ 
					WhenElementChanges(); // invoke delegate for linking elements (for example, 
				}	//TextBox needs Label to resize it accordingly when changing text)
			}
		}
		
		[Gui2Editor(write=false)]
		public UnityEngine.Rect Rect
		{
			get
			{ this.EnsurePositioned();
			return absRect; }
		}
		
		protected void RepositionBase()
		{
			// Reposition may read Position or Size, whose getters call back here; this early
			// return ends that loop.
			if (repositioning)
			{ return; }
			if (GUIManager.DebugProfile)
			{
			}
			repositioning = true;
			Reposition(); // repositions children, if any (may call Position and Size getters)
			repositioning = false;
			if (GUIManager.DebugProfile)
			{
			}
			needRepositioning = false;
			// A reposition always makes the cached absolute rect stale.
			needRecachingRect = true;
		}

		private UnityEngine.Vector2 GetParentSize()
		{
			if (parent == null)
			{ 
				// Without a parent, the GUI manager's resolution is used while a level and manager
				// exist; otherwise the screen size is used.
				if (GameLevel.Instance != null && Game.GUIManager != null)
				{ return new UnityEngine.Vector2(Game.GUIManager.Resolution.width, Game.GUIManager.Resolution.height); }
				else
				{ return new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height); }
			}
			return parent.Size;
		}
		
		public UnityEngine.Vector2 PositionNormal
		{
			get
			{
				UnityEngine.Vector2 pSize = GetParentSize();
				// Turns the offset into a position from the parent's top-left corner. With a
				// parent of 800×600, a size of 100×50 and an offset of (10, 0), MiddleCenter gives
				// (360, 275).
				switch(align)
				{
				case Gui.Align.UpLeft:
					return position;
				case Gui.Align.UpCenter:
					return new UnityEngine.Vector2(pSize.x / 2 - this.Size.x / 2 + this.Position.x, this.Position.y);
				case Gui.Align.UpRight:
					return new UnityEngine.Vector2(pSize.x - this.Size.x + this.Position.x, this.Position.y);
				case Gui.Align.MiddleLeft:
					return new UnityEngine.Vector2(this.Position.x, pSize.y / 2 - this.Size.y / 2 + this.Position.y);
				case Gui.Align.MiddleCenter:
					return new UnityEngine.Vector2(pSize.x / 2 - this.Size.x / 2 + this.Position.x, pSize.y / 2 - this.Size.y / 2 + this.Position.y);
				case Gui.Align.MiddleRight:
					return new UnityEngine.Vector2(pSize.x - this.Size.x + this.Position.x, pSize.y / 2 - this.Size.y / 2 + this.Position.y);
				case Gui.Align.DownLeft:
					return new UnityEngine.Vector2(this.Position.x, pSize.y - this.Size.y + this.Position.y);
				case Gui.Align.DownCenter:
					return new UnityEngine.Vector2(pSize.x / 2 - this.Size.x / 2 + this.Position.x, pSize.y - this.Size.y + this.Position.y);
				case Gui.Align.DownRight:
					return new UnityEngine.Vector2(pSize.x - this.Size.x + this.Position.x, pSize.y - this.Size.y + this.Position.y);
				default:
					throw new Exception(GetType().ToString() + ": strange align."); // this never happens
				}
			}
		}
		
		public float PositionNormalX
		{
			get
			{
				return PositionNormal.x;
			}
		}
		
		public float PositionNormalY
		{
			get
			{
				return PositionNormal.y;
			}
		}
		

		public virtual void Reposition(){}
		
		public virtual void DoCaching()
		{
			UnityEngine.Vector2 normPos = PositionNormal;
			if (parent == null)
			{
				UnityEngine.Rect rect = new UnityEngine.Rect(normPos.x, normPos.y, size.x, size.y);
				if (rect != absRect)
				{this.absRect = rect;}
			}
			else
			{
				// Reading the parent's Rect first makes the parent cache its own absolute rect, so
				// origins add up through the chain. A parent at (100, 50) and a position of (360,
				// 275) give (460, 325).
				UnityEngine.Rect pRect = parent.Rect;
				pRect = new UnityEngine.Rect(pRect.x + normPos.x, pRect.y + normPos.y, size.x, size.y);
				if (pRect != absRect)
				{absRect = pRect;}
			}
			needRecachingRect = false;
		}

		public override string ToString ()
		{
			// Gives the type name, followed by the quoted name when one is set.
			return GetType().ToString() + (string.IsNullOrEmpty(name) ? string.Empty : " '" + name + "'");
		}
		
		[Gui2Editor]
		public virtual void ForceReposition()
		{
			ForceRepositionInt();
		}
		
		private void ForceRepositionInt()
		{
			if (repositioning)
			{ return; }
			// Only flags are set here; the actual work waits until a getter or Rect is read.
			needRepositioning = true;
			needRecachingRect = true;
			// The parent is marked dirty only when it asks for it through
			// RequireBackRepositioning, and this spreads up the chain on the same condition.
			if (parent != null && parent.RequireBackRepositioning)
			{ parent.ForceRepositionInt(); }
		}
	}
}
