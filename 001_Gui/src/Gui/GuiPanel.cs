/*
 * A container element that owns an ordered list of child elements and forwards drawing, updating,
 * show/hide, repositioning and input to them. Children are drawn first to last, so later ones
 * appear on top, while mouse, scroll and key input walks the list last to first so the topmost
 * child gets the first chance to consume an event. The On* entry points filter input against this
 * panel's own bounds and state, then hand it to the recursive MouseDown/MouseUp/KeyDown style
 * methods. A focused child, remembered from the last consumed mouse press or from a modal dialog,
 * is asked for key events before any other child. Hotkeys live in one static dictionary shared by
 * every panel, and removals requested with RemoveChildLater are applied at the start of the next
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui
{
	[UseInGuiEditor("")]
	public class GuiPanel : GuiElementBase, IGUIPanel, IGUIRenderable, InputListener
	{
		/// <summary>
		/// Name of the child that the layout and copy constructors look up and store as the
		/// background image.
		/// </summary>
		protected const string mc_backgroundElementName = "background";

		[HideInInspector]
		[Gui2Editor]
		public bool MouseTransparent;
		[HideInInspector]
		protected bool wasMouseDown;
		[HideInInspector]
		[Gui2Editor]
		bool isMouseInputGrabber;
		[HideInInspector]
		GuiElementBase focused;
		[HideInInspector]
		static Dictionary<Action, AnonymousDelegate> hotKeys;
		[HideInInspector]
		protected GuiImage m_backgroundImage;

		[HideInInspector]
		readonly List<GuiElementBase> children = new List<GuiElementBase>();
		/// <summary>
		/// Children queued by RemoveChildLater; Update removes them before updating the rest,
		/// outside any iteration over the children.
		/// </summary>
		[HideInInspector]
		readonly List<GuiElementBase> toDelete = new List<GuiElementBase>();

		[HideInInspector]
		public string LayoutPath = string.Empty;

		[HideInInspector]
		bool m_stencilOn;

		[HideInInspector]
		bool m_drawStencilArea = false;
		
		#region Constructor

		public GuiPanel()
		{
		}

		public GuiPanel(string layoutPath)
		{
			LayoutPath = layoutPath;
			if (layoutPath != string.Empty)
			{			 
				// The layout is loaded first so the background lookup below can find the child it
				// created.
				Loaders.Load(this, LayoutPath);
				m_backgroundImage = Find<GuiImage>(mc_backgroundElementName);
			}
		}

		public GuiPanel(Vector2 size, Vector2 position) : base(position, size)
		{
		}

		public GuiPanel(GuiPanel copy) : base(copy)
		{
			MouseTransparent = copy.MouseTransparent;
			handleMouseInput = copy.handleMouseInput;
			wasMouseDown = copy.wasMouseDown;
			LayoutPath = copy.LayoutPath;
			isMouseInputGrabber = copy.isMouseInputGrabber;
			focused = copy.focused;
			// Each child is cloned and reparented to the new panel, so the copy never shares
			// elements with the source.
			for (int i = 0; i < copy.children.Count; ++i)
			{
				children.Add(copy.children[i].CloneElement());
				children[i].Parent = this;
			}
			for (int i = 0; i < copy.toDelete.Count; ++i)
			{
				toDelete.Add(copy.toDelete[i].CloneElement());
				toDelete[i].Parent = this;
			}

			// Looked up again by name because the reference copied from the source would point at
			// the source's child, not the clone.
			m_backgroundImage = Find<GuiImage>(mc_backgroundElementName);
		}

		public GuiPanel(JPanel json) : base(json)
		{
			for (int i = 0; i < json.Elements.Count; ++i)
			{
				// Goes through AddChild so each converted element gets its parent, environment and
				// OnShow call.
				AddChild(json.Elements[i].Convert2Gui());
			}
		}

		public bool StencilOn
		{
			get { return m_stencilOn; }
			set { m_stencilOn = value; }
		}
		
		[HideInInspector]
		bool m_stencilFromParent = true;

		public bool StencilFromParent
		{
			get { return m_stencilFromParent; }
			set { m_stencilFromParent = value; }
		}

		public bool DrawStencilArea
		{
			get { return m_drawStencilArea; }
			set { m_drawStencilArea = value; }
		}

		public GuiImage BackgroundImage
		{
			get { return m_backgroundImage; }
			set { m_backgroundImage = value; }
		}
		#endregion

		#region Generic methods
		public static void ClearHotkeys()
		{
			if (hotKeys != null)
			{
				hotKeys.Clear();
			}
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiPanel(this);
		}

		public override JElementBase Convert2Json()
		{
			return new JPanel(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
			
			for (int i = 0; i < children.Count; ++i)
			{
				children[i].EditorUpdate();
			}
		}

		public override void EditorDraw()
		{
			base.EditorDraw();

			// In the editor the children are always clipped to this panel's rect, and each one is
			// repositioned before it is drawn.
			DrawElement.BeginStencil(Rect, true, true);
			for (int i = 0; i < children.Count; ++i)
			{
				if (children[i].IsRendered)
				{
					children[i].ForceReposition();
					children[i].EditorDraw();
				}
			}
			DrawElement.EndStencil();
		}

		public override void DoCaching()
		{
			base.DoCaching();

			for (int i = 0; i < Children.Count; ++i)
			{
				Children[i].DoCaching();
			}
		}

		public override void Draw()
		{
			base.Draw();

			// Only the children are clipped: base.Draw has already run, and every BeginStencil is
			// paired with EndStencil below.
			if (m_stencilOn)
			{
				DrawElement.BeginStencil(Rect, m_stencilFromParent, m_drawStencilArea);
			}

			for (int i = 0; i < children.Count; ++i)
			{
				GuiElementBase child = children[i];
				if (child.IsRendered) 
				{
					child.Draw();
				}
			}

			if (m_stencilOn)
			{
				DrawElement.EndStencil();
			}
		}
		
		public virtual bool IsBigWindow
		{
			get { return false; }
		}

		public override void OnShow()
		{
			base.OnShow();
			// Only children currently rendered are notified, so hidden children get no OnShow or
			// OnHide.
			var elements = Children.GetEnumerator();
			while (elements.MoveNext())
			{
				GuiElementBase el = elements.Current;
				if(el.IsRendered)
					el.OnShow();
			}
		}

		public override void OnHide()
		{
			base.OnHide();
			var elements = Children.GetEnumerator();
			while (elements.MoveNext())
			{
				GuiElementBase el = elements.Current;
				if(el.IsRendered)
					el.OnHide();
			}
		}

		public override void ForceReposition()
		{
			base.ForceReposition();
			for (int i = 0; i < children.Count; ++i)
			{
				GuiElementBase child = children[i];
				if (child.IsRendered)
				{
					child.ForceReposition();		
				}
			}
			// Runs after the children so the background is finally stretched to cover the whole
			// panel from its local origin.
			if (m_backgroundImage != null)
			{
				m_backgroundImage.Position = Vector2.zero;
				m_backgroundImage.Size = Size;
			}
		}

		/// <summary>
		/// Returns, in width and height, the furthest right and bottom extent of the rendered
		/// children that lay out; e.g. a child at (10,20) with size (100,50) and bottom-right
		/// padding (5,5) gives (115,75), and the largest such value per axis wins. The background
		/// image and children marked IgnoreOnLayout are skipped.
		/// </summary>
		protected Rect FindElementsContainmentRect()
		{
			if (Children.Count < 1)
				return new Rect();

			// Width and height start at float.MinValue so the first qualifying child always
			// replaces them.
			Rect closestRect = new Rect(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
			bool isEmpty = true;
			Vector2 tmp;
			Rect r = new Rect();
			for (int i = 0; i < Children.Count; ++i)
			{
				if (Children[i].IsRendered && Children[i] != m_backgroundImage && !Children[i].IgnoreOnLayout)
				{
					r.x = Children[i].TopLeftCornerWithPadding.x;
					r.y = Children[i].TopLeftCornerWithPadding.y;
					r.width = Children[i].ElementWithPaddingSizeX;
					r.height = Children[i].ElementWithPaddingSizeY;

					tmp = Children[i].Position + Children[i].Size + Children[i].ElementPadding.BottomRight;
					if (closestRect.width < tmp.x)
						closestRect.width = tmp.x;
					if (closestRect.height < tmp.y)
						closestRect.height = tmp.y;
					isEmpty = false;
				}
			}

			// No qualifying child leaves the starting values in place, so they are replaced by a
			// zero rect.
			if (isEmpty)
			{
				closestRect.Set(0f, 0f, 0f, 0f);
			}

			return closestRect;
		}

		public virtual void ResizePanelToFitChildren ()
		{
			// Only width and height of the result are used, so the panel grows or shrinks to reach
			// the furthest child edge measured from its origin.
			Rect closestRect = FindElementsContainmentRect();
			Vector2 sizeNeeded = new Vector2(closestRect.width, closestRect.height);			

			Size = sizeNeeded;
		}

		public override void SetEnvironment(object env)
		{
			base.SetEnvironment(env);
			foreach (var child in children)
			{
				child.SetEnvironment(env);
			}
		}

		#endregion

		#region Mouse handling
		public override bool MouseDown(float2 position, KeyCode key)
		{
			base.MouseDown(position, key);

			// Walked from last to first so the child drawn on top is tried first.
			for (int i = children.Count - 1; i >= 0; --i)
			{
				// A child's handler can remove children, shrinking the list under this loop;
				// indexes past the new end are skipped.
				if (i >= children.Count)
					continue;
				GuiElementBase child = children[i];
				if(child.IsRendered == false || child.HandleMouseInput == false)
					continue;

				if (child.Contains(position) && child.MouseDown(position, key))
				{
					// The child that consumed the press becomes the target for later key events.
					focused = child;
					return true;
				}
			}

			return false;
		}

		public override bool MouseUp(float2 position, KeyCode key)
		{
			base.MouseUp(position, key);

			for (int i = children.Count - 1; i >= 0; --i)
			{
				if (i >= children.Count)
					continue;
				GuiElementBase child = children[i];
				if (child.IsRendered == false || child.HandleMouseInput == false)
					continue;

				if (child.Contains(position) && child.MouseUp(position, key))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Last position seen by MouseMove; OnMouseMove passes it back in as the previous position.
		/// </summary>
		[HideInInspector]
		float2 previousPosition1 = new float2();
		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			base.MouseMove(position, previousPosition);

			bool ret = false;
			for (int i = children.Count - 1; i >= 0; --i)
			{
				if (i >= children.Count)
					continue;
				GuiElementBase child = children[i];
				if (child.IsRendered == false || child.HandleMouseInput == false)
					continue;

				bool containsPosition = child.Contains(position);
				bool containsPreviousPosition = child.Contains(previousPosition);
				// && binds tighter than ||: a child gets the move if nothing has claimed it yet
				// and the pointer is over it, or if the pointer has just left it, so leaving
				// children are still told even after another child claimed the move.
				if (ret == false && containsPosition || containsPreviousPosition && containsPosition == false)
				{
					ret |= child.MouseMove(position, previousPosition);
				}
			}

			previousPosition1 = position;
			return ret;
		}

		public override bool KeyDown(KeyCode key, Action action)
		{
			if (focused != null && focused.IsRendered && focused.KeyDown(key, action))
			{
				return true;
			}

			// Same topmost-first order as the mouse handlers, skipping the focused child already
			// asked above.
			for (int i = children.Count - 1; i >= 0; --i)
			{
				if (i >= children.Count)
					continue;
				GuiElementBase child = children[i];
				if (child.IsRendered)
				{
					if (child == focused)
					{
						// already asked child 
						continue;
					}
					if (child.KeyDown(key, action))
					{
						return true;
					}
				}
			}


			return false;
		}

		public override bool KeyUp(KeyCode key, Action action)
		{
			if (focused != null && focused.IsRendered && focused.KeyUp(key, action))
			{
				return true;
			}

			for (int i = children.Count - 1; i >= 0; --i)
			{
				if (i >= children.Count)
					continue;
				GuiElementBase child = children[i];
				if (child.IsRendered)
				{
					if (child == focused)
					{
						// already asked child 
						continue;
					}
					if (child.KeyUp(key, action))
					{
						return true;
					}
				}
			}


			return false;
		}

		public override bool ScrollDown(float2 position)
		{
			for (int i = children.Count - 1; i >= 0; --i)
			{
				GuiElementBase child = children[i];
				if (child.IsRendered == false || child.HandleMouseInput == false)
					continue;

				if (child.Contains(position) && child.ScrollDown(position))
				{
					return true;
				}
			}

			// The panel's own scroll handling runs only when no child consumed the scroll.
			return base.ScrollDown(position);
		}

		public virtual bool IsMouseInputGrabber
		{
			get { return isMouseInputGrabber; }
			set
			{
				// Setting true makes this panel the dispatcher's focus; setting false clears that
				// focus only if this panel still holds it, leaving another panel's grab untouched.
				if (value)
				{
					Game.InputDispatcher.Focused = this;
				}
				else if (Game.InputDispatcher.Focused == this)
				{
					Game.InputDispatcher.Focused = null;
				}

				isMouseInputGrabber = value;
			}
		}

		public override bool ScrollUp(float2 position)
		{
			for (int i = children.Count - 1; i >= 0; --i)
			{
				GuiElementBase child = children[i];
				if (child.IsRendered == false || child.HandleMouseInput == false)
					continue;

				if (child.Contains(position) && child.ScrollUp(position))
				{
					return true;
				}
			}

			return base.ScrollUp(position);
		}

		#endregion

		#region General routines

		public override void Update()
		{
			// Queued removals are applied before the children update, so the child list is not
			// changed while the loop below walks it.
			if (toDelete.Count > 0)
			{
				foreach (GuiElementBase el in toDelete)
				{
					RemoveChild(el);
				}
				toDelete.Clear();
			}
			for (int i = 0; i < children.Count; ++i)
			{
				GuiElementBase child = children[i];
				if (child.IsUpdated)
				{
					child.Update();
				}
			}
			base.Update();
		}

		public override void PeriodicUpdate()
		{
			for (int i = 0; i < children.Count; ++i)
			{
				GuiElementBase child = children[i];
				if (child.IsUpdated)
				{
					child.PeriodicUpdate();
				}
			}

			base.PeriodicUpdate();
		}

		#endregion

		#region Input handling

		/// <summary>
		/// A second registration for the same action replaces the earlier handler.
		/// </summary>
		public void RegisterHotKey(Action action, AnonymousDelegate handler)
		{
			if (hotKeys == null)
			{
				hotKeys = new Dictionary<Action, AnonymousDelegate>();
			}

			hotKeys[action] = handler;
		}

		public void UnregisterHotKey(Action action)
		{
			if (hotKeys != null)
				hotKeys.Remove(action);
		}

		public virtual void RecalculateAbsCoords()
		{
			ForceReposition();
		}


		public virtual bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
		{
			if (!IsRendered)
				return false;
			// Reset on every press so a stale flag from an earlier press cannot let a later
			// release through.
			wasMouseDown = false;
			// A mouse input grabber takes presses even outside its bounds.
			if (Contains(mousePosition) == false && IsMouseInputGrabber == false)
			{
				return false;
			}
			wasMouseDown = true;
			return MouseDown(mousePosition, mouseKey);
		}

		public virtual bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
		{
			if (!IsRendered)
				return false;
			// A release is passed on only if it lands inside and the press also started here,
			// unless this panel grabs mouse input, which takes every release.
			if (Contains(mousePosition) == false || !wasMouseDown)
			{
				if (IsMouseInputGrabber == false)
				{
					return false;
				}
			}
			wasMouseDown = false;
			return MouseUp(mousePosition, mouseKey);
		}

		public void OnMouseMove(float2 mousePosition)
		{
			if (!IsRendered)
				return;
			MouseMove(mousePosition, previousPosition1);
		}


		public bool OnMouseScrollDown()
		{
			if (!IsRendered)
				return false;
			// Scroll events carry no position, so the current GUI mouse position is read and must
			// lie within this panel.
			float2 mpos = MouseSetup.MousePositionGui;
			if (Contains(mpos) == false)
			{
				return false;
			}

			return ScrollDown(mpos);
		}

		public bool OnMouseScrollUp()
		{
			if (!IsRendered)
				return false;
			float2 mpos = MouseSetup.MousePositionGui;
			if (Contains(mpos) == false)
			{
				return false;
			}

			return ScrollUp(mpos);
		}

		public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
		{
			if (!IsRendered)
				return false;
			bool ret = KeyDown(keyboardKey, action);

			// A registered hotkey action reports the key press as handled even when no child took
			// it, but its handler is not called here.
			if (hotKeys != null && hotKeys.ContainsKey(action))
			{
				return true;
			}

			return ret;
		}

		public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
		{
			if (!IsRendered)
				return false;
			bool ret = KeyUp(keyboardKey, action);
			// The hotkey handler fires on key release, and only when no child consumed the
			// release.
			if (ret == false && hotKeys != null && hotKeys.ContainsKey(action))
			{
				hotKeys[action]();
				return true;
			}

			return ret;
		}

		public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
		{
			return false;
		}

		public virtual bool HandleKeyboardInput
		{
			get { return IsRendered; }
		}


		public virtual bool HandleJoystickAxesInput
		{
			get { return IsRendered; }
		}


		#endregion

		#region Child elements handling

		public override bool HandleMouseInput
		{
			get { return IsRendered && handleMouseInput; }
		}

		/// <summary>
		/// Searches direct children only, in list order, and returns the first match or null.
		/// </summary>
		public T Find<T>(string name) where T : GuiElementBase
		{
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase el = enumerator.Current;
				if (el.Name == name && el is T)
				{
					return el as T;
				}
			}

			return null;
		}

		public T Find<T>() where T : GuiElementBase
		{
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase el = enumerator.Current;
				if (el is T)
				{
					return el as T;
				}
			}

			return null;
		}

		public T Find<T>(Predicate<T> match) where T : GuiElementBase
		{
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase el = enumerator.Current;
				if (el is T && match(el as T))
				{
					return el as T;
				}
			}

			return null;
		}

		public List<T> FindAll<T>() where T : GuiElementBase
		{
			List<T> newList = new List<T>();

			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase el = enumerator.Current;
				if (el is T)
				{
					newList.Add(el as T);
				}
			}

			return newList;
		}

		/// <summary>
		/// Starts from this panel's parent, not the panel itself, and climbs until a parent of type
		/// T is found or the chain ends in null, giving default(T).
		/// </summary>
		public T FindParent<T>()
		{
			GuiElementBase parent = this;
			do
			{
				parent = parent.Parent as GuiElementBase;
				if (parent is T)
				{
					return (T) (object) parent;
				}
			} while (parent != null);

			return default(T);
		}

		/// <summary>
		/// Keeps the child's index and so its draw and input order; nothing happens if currentChild
		/// is not a child. Only the list changes here: the Parent, environment and OnShow/OnHide
		/// steps done by AddChild and RemoveChild are not applied.
		/// </summary>
		public void ReplaceChild(GuiElementBase currentChild, GuiElementBase newChild)
		{
			int idx = children.IndexOf(currentChild);
			if (idx != -1)
			{
				children.RemoveAt(idx);
				children.Insert(idx, newChild);
			}
		}

		public virtual void AddChildAt(GuiElementBase ch, int index)
		{
			children.Insert(index, ch);
			ch.Parent = this;
			object environment = GetEnvironment();
			if (environment != null)
			{
				ch.SetEnvironment(environment);
			}

			if (Debug)
			{
				ch.Debug = Debug;
			}

			if (ch.IsRendered)
				ch.OnShow();
		}

		/// <summary>
		/// Appended last, so the new child is drawn on top and is the first to receive input. It
		/// inherits this panel's environment when one is set and the Debug flag when it is on, and
		/// gets OnShow if already rendered.
		/// </summary>
		public virtual void AddChild(GuiElementBase ch)
		{
			children.Add(ch);
			ch.Parent = this;
			object environment = GetEnvironment();
			if (environment != null)
			{
				ch.SetEnvironment(environment);
			}

			if (Debug)
			{
				ch.Debug = Debug;
			}

			if (ch.IsRendered)
				ch.OnShow();
		}

		public virtual void AddChild(GuiElementBase ch, bool isRendered)
		{
			// The overloads set their extra properties after AddChild, so OnShow has already run
			// based on the child's previous IsRendered value.
			AddChild(ch);
			ch.IsRendered = isRendered;
		}

		public virtual void AddChild(GuiElementBase ch, Align aligh)
		{
			AddChild(ch);
			ch.Align = aligh;
		}

		public virtual void AddChild(GuiElementBase ch, Align aligh, bool isRendered)
		{
			AddChild(ch, aligh);
			ch.IsRendered = isRendered;
		}

		public virtual void AddChild(GuiElementBase ch, Vector2 position)
		{
			AddChild(ch);
			ch.Position = position;
		}

		public virtual void AddChild(GuiElementBase ch, Align aligh, Vector2 position)
		{
			AddChild(ch, aligh);
			ch.Position = position;
		}

		public virtual void AddChild(GuiElementBase ch, Align aligh, Vector2 position, bool isRendered)
		{
			AddChild(ch, aligh, position);
			ch.IsRendered = isRendered;
		}


		public virtual void RemoveChild(GuiElementBase ch)
		{
			// A null child is ignored. OnHide runs while the child is still attached, then its
			// environment and parent are cleared, and focus is dropped if it pointed at this
			// child.
			if (ch != null)
			{
				if (ch.IsRendered)
					ch.OnHide();

				children.Remove(ch);
				ch.SetEnvironment(null);
				ch.Parent = null;
				if (focused == ch)
				{
					focused = null;
				}
			}
		}

		public virtual void RemoveChild<T>()
		{
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase child = enumerator.Current;
				if (child is T)
				{
					// Only the first child of type T is removed; returning straight away stops the
					// enumerator over the live child list from being advanced after the list
					// changed.
					RemoveChild(child);
					return;
				}
			}
		}

		public void RemoveAll()
		{
			// Copies the children first, because RemoveChild changes the live list that Children
			// wraps.
			RemoveAll(new List<GuiElementBase>(Children));
		}

		public void RemoveAll(IEnumerable list)
		{
			var enumerator = list.GetEnumerator();
			while (enumerator.MoveNext())
			{
				RemoveChild((GuiElementBase) enumerator.Current);
			}
		}

		public void RemoveChildLater(GuiElementBase ch)
		{
			// Not removed until the next Update, so it is safe to call while the children are
			// being iterated.
			toDelete.Add(ch);
		}

		public void BringToFront(GuiElementBase ch)
		{
			// Moving the child to the end of the list puts it on top; it also goes through OnHide
			// and OnShow.
			RemoveChild(ch);
			AddChild(ch);
		}

		public void EmptyChildren()
		{
			// Always removes the first child until none remain, so no enumerator is held while the
			// list shrinks.
			while (Children.Count > 0)
			{
				RemoveChild(Children[0]);
			}
		}
		
		public void EmptyChildren<T>() where T : GuiElementBase
		{
			// Matches are collected first and removed in a second pass, so the live list is not
			// changed during enumeration.
			List<GuiElementBase> list = new List<GuiElementBase>();
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase child = enumerator.Current;
				if (child is T)
				{
					list.Add(child);
				}
			}

			var listEnumerator = list.GetEnumerator();
			while (listEnumerator.MoveNext())
			{
				RemoveChild(listEnumerator.Current);
			}
		}

		public virtual ReadOnlyCollection<GuiElementBase> Children
		{
			// A read-only wrapper over the live list, not a copy: it reflects later adds and
			// removals.
			get { return children.AsReadOnly(); }
		}

		public List<GuiElementBase> ChildrenVisible
		{
			get
			{
				// Builds a new list on every call, holding only children rendered at that moment.
				return new List<GuiElementBase>(Children).FindAll(delegate(GuiElementBase el) { return el.IsRendered; });
			}
		}

		public List<T> ChildrenOfType<T>() where T : GuiElementBase
		{
			return new List<GuiElementBase>(Children).FindAll(IsOfType<T>).ConvertAll<T>(CastToType<T>);
		}

		public override bool OnShowTooltip(float2 position)
		{
			bool ret = false;

			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase child = enumerator.Current;
				// Every rendered child under the point is asked rather than only the first, and
				// the panel's own tooltip is used only if none of them showed one.
				if (child.IsRendered && child.Contains(position))
				{
					ret |= child.OnShowTooltip(position);
				}
			}

			if (!ret)
			{
				ret |= base.OnShowTooltip(position);
			}

			return ret;
		}


		public void ShowModalDialog(GuiModalDialog dialog)
		{
			// Send mouse leave to all children before putting them out of reach
			var enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GuiElementBase el = enumerator.Current;
				SendMouseLeaveToAll(el);
			}

			// Added last so the dialog is drawn on top and hit first, and focused so key events
			// reach it before other children.
			AddChild(dialog);
			focused = dialog;
		}

		void SendMouseLeaveToAll(GuiElementBase el)
		{
			if (el.IsMouseOver)
			{
				el.MouseLeave(float2.zero, float2.zero);
			}

			if (el is GuiPanel)
			{
				GuiPanel panel = el as GuiPanel;
				var enumerator = panel.Children.GetEnumerator();
				while (enumerator.MoveNext())
				{
					GuiElementBase child = enumerator.Current;
					SendMouseLeaveToAll(child);
				}
			}
		}

		public void CloseModalDialog(GuiModalDialog dialog)
		{
			RemoveChild(dialog);
			focused = null;
		}

		#endregion

		#region Element overrides

		public override bool Contains(float2 point)
		{
			// With MouseTransparent set, the panel counts as hit only where a rendered child is
			// hit; its own area alone never takes the mouse.
			if (MouseTransparent)
			{
				// If this element is invisible for mouse, it'll react on it, only if there is at least one child, that wants the mouse
				for (int i = 0; i < children.Count; ++i)
				{
					if (children[i].IsRendered && children[i].Contains(point))
						return true;
				}
				return false;
			}
			else
			{
				bool ret = base.Contains(point);
				// Only ever sets the global flag to true here; it is never reset by this method.
				GUIManager.MouseOverAnyOldGuiElement |= ret;
				return ret;
			}
		}

		#endregion
		
		private static bool IsOfType<T>(GuiElementBase el) where T : GuiElementBase
		{
			return el is T;
		}

		private static T CastToType<T>(GuiElementBase el) where T : GuiElementBase
		{
			return el as T;
		}
	}
}
