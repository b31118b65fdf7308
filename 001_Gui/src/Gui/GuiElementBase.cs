using System;

using UnityEngine;

namespace Gui
{
	using Tooltips;

	/// <summary>
	/// Base of all interface elements: padding, show and hide state, mouse handling and tooltips.
	/// </summary>
	public class GuiElementBase : SRect
	{
		[HideInInspector]
		public bool SaveToLayout = true;
		[HideInInspector]
		private bool updatedManually;
		[HideInInspector]
		protected bool enabled = true;
		[HideInInspector]
		private bool debug;
		[HideInInspector]
		private object environment;

		[HideInInspector]
		private bool isMouseOver;

		private GuiElementPadding elementPadding = new GuiElementPadding();     // padding (not collider) - empty edges added to elements when a style is added (optional)
		[HideInInspector]
		private static DrawGuiElement drawElement = null;

		[HideInInspector]
		public bool handleMouseInput = true; // can disable gui elements... used internally only (doesn't save)
		public static DrawGuiElement DrawElement
		{
			get
			{
				if (drawElement == null)
				{
					drawElement = new DrawGuiElement();
				}
				return drawElement;
			}
		}

        private bool fullPanelElement;
		private bool matchParentWidth;
		private bool matchParentHeight;
		[HideInInspector]
        private GuiAdvancedTooltipBase advancedTooltip;

		[HideInInspector]
		public AnonymousDelegate OnClick;
		[HideInInspector]
		public Action<GuiElementBase> OnClickAction;

        /// <summary>
        /// Should this element we ignored when setting the layout?
        /// </summary>
        public bool IgnoreOnLayout { get; set; }

        #region Virtual Functions

        public GuiElementBase()
			: base(Vector2.zero, Vector2.zero)
		{
		}

		/// <summary>
		/// Copies share the padding object, the environment object and the click delegates; only
		/// the tooltip is copied into a new instance.
		/// </summary>
		public GuiElementBase(GuiElementBase copy)
			// The cast picks SRect's copy constructor: SRect(GuiElementBase parent) is the closer
			// match, and with it the copy lost its name, place and size.
			: base((SRect)copy)
		{
			SaveToLayout = copy.SaveToLayout;
			enabled = copy.enabled;
			updatedManually = copy.updatedManually;
			debug = copy.debug;
			environment = copy.environment;
			isMouseOver = copy.isMouseOver;
			OnClick = copy.OnClick;
			OnClickAction = copy.OnClickAction;
			elementPadding = copy.elementPadding;
            fullPanelElement = copy.fullPanelElement;
			matchParentWidth = copy.matchParentWidth;
			matchParentHeight = copy.matchParentHeight;
            if(copy.advancedTooltip != null)
            {
                advancedTooltip = new GuiAdvancedTooltipBase(copy.advancedTooltip);
            }
		}

		/// <summary>
		/// Only padding and the size-matching flags are read here; other state comes from the base
		/// constructor or defaults.
		/// </summary>
		public GuiElementBase(BsgoEditor.GUIEditor.JElementBase json)
			: base(json)
		{
			elementPadding = json.elementPadding;
            fullPanelElement = json.fullPanel;
			matchParentWidth = json.matchParentWidth;
			matchParentHeight = json.matchParentHeight;
		}

		public GuiElementBase(Vector2 position, Vector2 size)
			: base(position, size)
		{
		}

        public virtual GuiElementBase CloneElement()
		{
			return new GuiElementBase(this);
		}

		public virtual BsgoEditor.GUIEditor.JElementBase Convert2Json()
		{
			return new BsgoEditor.GUIEditor.JElementBase(this);
		}

		public virtual void EditorUpdate()
		{
		}

		public virtual void EditorDraw()
		{
		}

		#region Debug Properties

		public virtual bool Debug
		{
			get { return debug; }
			set { debug = value; }
		}

		#endregion

		#region Element Padding

		public bool IsFullPanel
		{
			get { return fullPanelElement; }
			set { fullPanelElement = value; }
		}

		/// <summary>
		/// Will set the size of the element to match the parent's width if true.
		/// </summary>
		public bool MatchParentWidth
		{
			get { return matchParentWidth; }
			set { matchParentWidth = value; }
		}

		/// <summary>
		/// Will set the size of the element to match the parent's height if true.
		/// </summary>
		public bool MatchParentHeight
		{
			get { return matchParentHeight; }
			set { matchParentHeight = value; }
		}

		public Rect ElementPaddingRect
		{
			get { return elementPadding; }
			set { elementPadding = value; }
		}

		public GuiElementPadding ElementPadding
		{
			get { return elementPadding; }
			set { elementPadding = value; }
		}

		public float ElementWithPaddingSizeX
		{
			// Total width including padding, e.g. padding 5 and 5 around width 100 gives 110.
			get { return elementPadding.Left + SizeX + elementPadding.Right; }
		}

		public float ElementWithPaddingSizeY
		{
			get { return elementPadding.Top + SizeY + elementPadding.Bottom; }
		}

		public Vector2 TopLeftCornerWithPadding
		{
			// Corner of the padded area, which lies up and left of Position.
			get { return Position - elementPadding.TopLeft; }
		}

		public Vector2 BottomRightCornerWithPadding
		{
			get { return Position + Size + elementPadding.BottomRight; }
		}
		#endregion

		/// <summary>
		/// IsRendered:
		/// Determines if this element is drawn, followed by a call to DrawElement().
		/// Setting IsRendered will call the OnShow or OnHide methods depending 
		/// upon what the previous value was.
		/// </summary>
		[Gui2Editor]
		public virtual bool IsRendered
		{
			get
			{
				return enabled;
			}

			set
			{
				// OnShow and OnHide run only when the value actually changes; setting the same
				// value twice does nothing.
				if (enabled != value)
				{
					enabled = value;
					if (value)
					{
						OnShow();
                        // Repositioned on show, after OnShow has run.
                        ForceReposition();
                    }
                    else
					{
						OnHide();
					}
				}
			}
		}

		/// <summary>
		/// OnShow:
		/// Called by IsRendered if IsRendered == true && last state == false.
		/// </summary>
		public virtual void OnShow()
		{
		}

		/// <summary>
		/// OnHide:
		/// Called by IsRendered if IsRendered == false && last state == true.
		/// </summary>
		public virtual void OnHide()
		{
		}

		/// <summary>
		/// IsUpdated:
		/// Determines if this element is updated, followed by a call to PerformUpdate().
		/// This is seperate from enabled, so that the drawing can be
		/// disabled but the update can still be called.
		/// </summary>
		[Gui2Editor]
		public virtual bool IsUpdated
		{
			get
			{
				// Updates continue while the element is rendered, even if updatedManually is
				// false.
				return updatedManually || enabled;
			}
			set
			{
				updatedManually = value;
			}
		}

		/// <summary>
		/// IsMouseOver:
		/// Determines if the mouse is hovering this element.
		/// Works with the GuiInputController only, so its results
		/// will be ignored by IsRendered 
		/// </summary>
		public bool IsMouseOver
		{
			get { return isMouseOver; }
		}

		public virtual T GetEnvironment<T>()
		{
			// A missing environment gives default(T) rather than an exception; only a wrong type
			// throws.
			if (environment == null)
			{
				return default(T);
			}

			if (environment is T)
			{
				return (T)environment;
			}
			else
			{
				// Any non-null environment not of type T throws here.
				throw new Exception("Environment is of wrong type " + environment.GetType() + ". Wanted " + typeof(T));
			}
		}

		public virtual object GetEnvironment()
		{
			return environment;
		}

		public virtual void SetEnvironment(object env)
		{
			environment = env;
		}

		/// <summary>
		/// Remove from parent.
		/// </summary>
		public void RemoveThisFromParent()
		{
			if (Parent != null)
			{
				(Parent as GuiPanel).RemoveChild(this);
			}
		}

		/// <summary>
		/// Remove from parent later, as to not break enumeration.
		/// </summary>
		public void RemoveThisFromParentLater()
		{
			if (Parent != null)
			{
				(Parent as GuiPanel).RemoveChildLater(this);
			}
		}

        #endregion

        #region Events

        /// <summary>
        /// DoCaching makes sure the local position is correctly set based on Align and parent properties (should be called from a parent element's caching only).
        /// </summary>
        public override void DoCaching()
        {
			if (Parent != null)
			{
				// Parent size minus this element's padding on both sides, e.g. parent 200 wide
				// with padding 10 and 10 gives 180.
				Vector2 parentSizeWithPadding = Parent.Size - ElementPadding.BottomRight - ElementPadding.TopLeft;
				// Full-panel sets both axes; each match flag sets one axis and places the element
				// at its padding offset.
				if (fullPanelElement || matchParentWidth)
				{
					SizeX = parentSizeWithPadding.x;
					PositionX = ElementPadding.Left;
				}

				if (fullPanelElement || matchParentHeight)
				{
					SizeY = parentSizeWithPadding.y;
					PositionY = ElementPadding.Top;
				}
			}
			
			// Runs after the size is changed so the base caching sees the new size.
			base.DoCaching();
        }

		/// <summary>
		/// Draw this element. This will not draw child elements.
		/// </summary>
		public virtual void Draw()
		{
			// Positioning runs even when debug drawing is off.
			EnsurePositioned();

			// Drawing debug information
			if (!debug)
			{
				return;
			}

			if (Event.current.type == EventType.Repaint)
			{
				// Debug overlay: a translucent red box over the element's rect.
				Graphics.DrawTexture(new Rect(Rect.xMin, Rect.yMin, Rect.width, Rect.height), TextureCache.Get(new Color(1.0f, 0, 0, 0.2f)));
			}
		}

		/// <summary>
		/// Update this element. This should be separated from Draw, because of Stenciling.
		/// </summary>
		public virtual void Update()
		{
		}

		/// <summary>
		/// Called on the elements every second
		/// </summary>
		public virtual void PeriodicUpdate()
		{
		}
		#endregion

		#region Input
		/// <summary>
		/// Determines if the given position falls inside the Rectangle of the element
		/// </summary>
		/// <param name="point">The current position of the mouse</param>
		/// <returns>Returns the value of rectangle.contains(point)</returns>
		public virtual bool Contains(float2 point)
		{
			return Rect.Contains(point.ToV2());
		}

		/// <summary>
		/// This determines if this element could handle mouse input.
		/// By default this should be false, since it will cause disabled to 
		/// have the effect.
		/// </summary>
		public virtual bool HandleMouseInput
		{
			get { return handleMouseInput; }
			set { handleMouseInput = value; }
		}

		#region Mouse Actions
		/// <summary>
		/// This is called when the mouse button is down over the given Rectangle element
		/// </summary>
		/// <param name="position">The current position of the mouse</param>
		/// <param name="key">The mouse buttom</param>
		/// <returns>Returns true if handled; False if handled this loop</returns>
		public virtual bool MouseDown(float2 position, KeyCode key)
		{
			// Every click selects this element in Inspector2 before input is considered handled.
			Inspector2.Selected = this;
			return true;
		}

		/// <summary>
		/// This is called when the mouse button is up over the given Rectangle element
		/// </summary>
		/// <param name="position">The current position of the mouse</param>
		/// <param name="key">The mouse buttom</param>
		/// <returns>Returns true if handled; False if handled this loop</returns>
		public virtual bool MouseUp(float2 position, KeyCode key)
		{
			// Only the left mouse button fires click handlers; both handlers run when both are
			// set.
			if(key == KeyCode.Mouse0)
			{
				if(OnClick != null)
				{
					OnClick();
				}
                if(OnClickAction != null)
                {
                    OnClickAction(this);
                }
			}
			// Always reports the event as handled, whatever the button.
			return true;
		}

		/// <summary>
		/// This is called when the mouse button is following the given Rectangle element
		/// </summary>
		/// <param name="position">The current position of the mouse</param>
		/// <param name="previousPositioin">The previous position of the mouse</param>
		/// <returns>Returns true if handled; False if handled this loop</returns>
		public virtual bool MouseMove(float2 position, float2 previousPosition)
		{
			bool currentContains = Contains(position);
			bool lastContains = Contains(previousPosition);
			// Enter and leave fire only on a change across the edge between the previous and
			// current position.
			if (currentContains && !lastContains)
			{
				MouseEnter(position, previousPosition);
			}
			if (!currentContains && lastContains)
			{
				MouseLeave(position, previousPosition);
			}

			isMouseOver = currentContains;
			return currentContains;
		}

		public virtual void MouseEnter(float2 position, float2 previousPosition)
		{
			if (advancedTooltip != null)
			{
				// The tooltip is pointed at this element before it is shown.
				advancedTooltip.Parent = this;
				Game.TooltipManager.ShowTooltip(advancedTooltip);
			}
		}

		public virtual void MouseLeave(float2 position, float2 previousPosition)
		{
		}
		#endregion

		public virtual bool KeyDown(KeyCode key, Action action)
		{
			return false;
		}

		public virtual bool KeyUp(KeyCode key, Action action)
		{
			return false;
		}

		public virtual bool ScrollDown(float2 position)
		{
			return false;
		}
		public virtual bool ScrollUp(float2 position)
		{
			return false;
		}
		#endregion

		#region Tooltips
        /// <summary>
        /// Get / set the advanced tooltip.
        /// </summary>
        public GuiAdvancedTooltipBase ToolTip
        {
            get { return advancedTooltip; }
            set { advancedTooltip = value; }
        }

        /// <summary>
        /// Displays a basic tooltip with a string of text.
        /// </summary>
        /// <param name="text"></param>
        public void SetTooltip(string text)
        {
            // A tooltip of another kind is replaced; one of the same kind is updated in place.
            if (advancedTooltip == null || !(advancedTooltip is GuiAdvancedLabelTooltip))
            {
                advancedTooltip = new GuiAdvancedLabelTooltip(text);
            }
            else
            {
                (advancedTooltip as GuiAdvancedLabelTooltip).SetText(text);
            }
        }

        /// <summary>
        /// Displys a basic tooltip with a string of text and a hotkey.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="hotKey"></param>
        public void SetTooltip(string label, Action hotKey)
        {
            if (advancedTooltip == null || !(advancedTooltip is GuiAdvancedHotkeyTooltip))
            {
                advancedTooltip = new GuiAdvancedHotkeyTooltip(label, hotKey);
            }
            else
            {
                (advancedTooltip as GuiAdvancedHotkeyTooltip).SetText(label, hotKey);
            }
        }

        public void SetTooltip(ShipItem item)
        {
            // A null item leaves the current tooltip unchanged.
            if (item == null)
            {
                return;
            }

            if (advancedTooltip == null || !(advancedTooltip is GuiAdvancedItemTooltip))
            {
                advancedTooltip = new GuiAdvancedItemTooltip(item);
            }
            else
            {
                (advancedTooltip as GuiAdvancedItemTooltip).SetItem(item);
            }
        }

        public void SetTooltip(RewardCard card)
        {
            // Unlike the item overload, a null card is still passed to the tooltip.
            if (!(advancedTooltip is GuiAdvancedRewardTooltip))
            {
                advancedTooltip = new GuiAdvancedRewardTooltip();
            }

            (advancedTooltip as GuiAdvancedRewardTooltip).SetItem(card);
        }

        /// <summary>
        /// Sets the tooltip to the store version, making use of the cross-grade tooltip stuff. 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="exchangeType"></param>
        public void SetStoreToolTip(GameItemCard item, ShopInventoryContainer exchangeType = ShopInventoryContainer.ItemsAndShips, bool condensedItemVersion = false)
        {
            // Starter kits get their own tooltip type; every other card uses the shop item
            // tooltip.
            if (item is StarterKit)
            {
                if (!(advancedTooltip is GuiAdvancedStarterKitTooltip))
                {
                    advancedTooltip = new GuiAdvancedStarterKitTooltip();
                }

                (advancedTooltip as GuiAdvancedStarterKitTooltip).SetStarterKit(item as StarterKit);
            }
            else 
            {
                if (!(advancedTooltip is GuiAdvancedShopItemTooltip))
                {
                    advancedTooltip = new GuiAdvancedShopItemTooltip();
                }

                (advancedTooltip as GuiAdvancedShopItemTooltip).SetShopItem(item, exchangeType, condensedItemVersion);
            }
        }

        /// <summary>
        /// Sets the tooltip to the store version, making use of the cross-grade tooltip stuff when the ship is owned
        /// </summary>
        /// <param name="item"></param>
        /// <param name="exchangeType"></param>
        public void SetShipToolTip(ShipCard ship, ShopInventoryContainer exchangeType = ShopInventoryContainer.ItemsAndShips)
        {
            if (!(advancedTooltip is GuiAdvancedShipTooltip))
            {
                advancedTooltip = new GuiAdvancedShipTooltip();
            }

            (advancedTooltip as GuiAdvancedShipTooltip).SetShip(ship, exchangeType);
        }

        /// <summary>
        /// Called when the tooltip time in over, the mouse has moved for too long and more than mouse buffer since the last move, and the mouse hasn't left.
        /// <param name="position">The current mouse position.</param>
        /// </summary>
        public virtual bool OnShowTooltip(float2 position)
        {
            return false;
        }
        #endregion

        #region Overrides
        public override bool Equals(object obj)
		{
			// Otherwise two elements are equal when type, name, parent, position, size and
			// alignment all match.
			if (base.Equals(obj))
			{
				return true;
			}
			
			if (obj != null &&
				GetType() == obj.GetType())
			{
				GuiElementBase element = obj as GuiElementBase;
				return element != null &&
					   Name == element.Name &&
					   Parent == element.Parent &&
					   Position == element.Position &&
					   Size == element.Size &&
					   Align == element.Align;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Hash comes from the base, so elements equal by the fields above may still hash
			// differently.
			return base.GetHashCode();
		}
		#endregion
	}
}
