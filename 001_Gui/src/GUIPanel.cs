/*
 * Builds a tree of GUI panels, each owning a SmartRect that is linked to its owner's rect, and
 * passes per-frame update, draw and input calls down that tree. Visibility drives most of it: a
 * panel is drawn, gets mouse input and, unless its update flag is set, is updated only while
 * rendered, and a change of visibility sends OnShow or OnHide to rendered children. A mouse
 * release only counts on a panel whose own press hit it. A key action goes first to the panel's
 * handler table, then to the children in list order. The rest finds children, places this panel
 * relative to another, and sets up tooltips, reusing the current tooltip object when its type
 * fits.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIPanel : IGUIPanel, IGUIRenderable, InputListener
{
    /// <summary>
    /// Creates a panel whose rect has no parent; AddPanel or InsertPanel on another panel links it
    /// later.
    /// </summary>
    public GUIPanel() : this(null) { }
    public GUIPanel(SmartRect parent)
    {
        root = new SmartRect(parent);
        children = new List<GUIPanel>();
        handlers = new Dictionary<Action, Gui.AnonymousDelegate>();
    }
    public Gui.Tooltips.GuiAdvancedTooltipBase AdvancedTooltip
    {
        get
        {
            return advancedTooltip;
        }
        set
        {
            advancedTooltip = value;
        }
    }

    public bool IsDebug
    {
        get
        {
            return isDebug;
        }
        set
        {
            isDebug = value;
        }
    }

    public virtual bool IsRendered
    {
        get
        {
            return isRendered;
        }
        set
        {
            // XOR is true only when the new value differs, so setting the current value again
            // fires neither OnShow nor OnHide.
            if (isRendered ^ value)
            {
                isRendered = value;
                if (value)
                {
                    OnShow();
                }
                else
                {
                    OnHide();
                }
            }
        }
    }

    /// <summary>
    /// Only children whose own flag is set are notified, and their flags are not changed, so a
    /// hidden child gets its OnShow later, when it is shown itself.
    /// </summary>
    protected virtual void OnShow()
    {
        foreach (GUIPanel child in Children)
        {
            if (child.IsRendered)
            {
                child.OnShow();
            }
        }
    }

    /// <summary>
    /// Children keep their own IsRendered, so they come back together with this panel when it is
    /// shown again.
    /// </summary>
    protected virtual void OnHide()
    {
        foreach (GUIPanel child in Children)
        {
            if (child.IsRendered)
            {
                child.OnHide();
            }
        }
    }

    public virtual bool IsUpdated
    {
        get
        {
            // A rendered panel is always updated; the stored flag only lets a hidden panel keep
            // updating, as Timer does.
            return IsRendered || isUpdated;
        }
        set
        {
            isUpdated = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
    public virtual void ToggleIsRendered()
    {
        IsRendered = !IsRendered;
    }
    public virtual void Show()
    {
        IsRendered = true;
    }
    public virtual void Hide()
    {
        IsRendered = false;
    }
    public virtual void Update()
    {
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].IsUpdated)
            {
                Children[i].Update();
            }
        }
    }
    public virtual void Draw()
    {
        // Debug mode fills the panel's absolute rect with red at alpha 0.2 before the children
        // draw, so they appear on top of it.
        if (IsDebug)
        {
            Texture2D t = Gui.TextureCache.Get(new Color(1, 0, 0, 0.2f));
            UnityEngine.GUI.DrawTexture(SmartRect.AbsRect, t);
        }

        // Children draw in list order, so later entries paint over earlier ones; InsertPanel puts
        // a panel at index 0, under the rest.
        for (int i = 0; i < Children.Count; ++i)
        {
            if (Children[i].IsRendered)
            {
                Children[i].Draw();
            }
        }
    }

    public virtual bool IsBigWindow
    {
        get
        {
            return false;
        }
    }

    public virtual float2 Position
    {
        get
        {
            return root.Position;
        }
        set
        {
            root.Position = value;
        }
    }

    public virtual float PositionX
    {
        get
        {
            return root.Position.x;
        }
        set
        {
            // Goes through the virtual Position setter, so a subclass override of Position also
            // sees changes to a single axis.
            Position = new float2(value, Position.y);
        }
    }

    public virtual float PositionY
    {
        get
        {
            return root.Position.y;
        }
        set
        {
            Position = new float2(Position.x, value);
        }
    }

    public Rect Rect
    {
        get
        {
            return root.Rect;
        }
        set
        {
            root.Rect = value;
        }
    }

    public SmartRect SmartRect
    {
        get
        {
            return root;
        }
    }

    public SmartRect Parent
    {
        get
        {
            return root.Parent;
        }
        set
        {
            root.Parent = value;
        }
    }

    public virtual float2 Size
    {
        get
        {
            return SmartRect.Size;
        }
        set
        {
            SmartRect.Size = value;
        }
    }

    public virtual float Width
    {
        get
        {
            return SmartRect.Width;
        }
        set
        {
            SmartRect.Width = value;
        }
    }

    public virtual float Height
    {
        get
        {
            return SmartRect.Height;
        }
        set
        {
            SmartRect.Height = value;
        }
    }

    public void PlaceLeftUpperCornerOf(GUIPanel panel)
    {
        // Uses only panel's size, not its position. With offsets measured from panel's centre,
        // this lines up the left and top edges: a panel of 200x100 and this panel at 40x20 give
        // (-80, -40).
        Position = new float2(-panel.Width / 2 + Width / 2, -panel.Height / 2 + Height / 2);
    }

    public void PlaceRightUpperCornerOf(GUIPanel panel)
    {
        // Unlike the left version, x = panel.Width / 2 + Width / 2 puts this panel beside panel's
        // right edge rather than inside it: 200 and 40 give x = 120.
        Position = new float2(panel.Width / 2 + Width / 2, -panel.Height / 2 + Height / 2);
    }

    public void PlaceRightDownCornerOf(GUIPanel panel, float offsetX)
    {
        // The y term puts the panel just past panel's lower edge, and offsetX shifts it further
        // along x.
        Position = new float2(panel.Width / 2 + Width / 2 + offsetX, panel.Height / 2 + Height / 2);
    }

    public void PlaceLeftOf(GUIPanel panel, float space)
    {
        // Uses both panels' positions as centres in the same parent space and keeps this panel's
        // y: panel at x = 300 with width 100, this panel at width 60 and space 10 give 300 - 50 -
        // 30 - 10 = 210.
        Position = new float2(
            panel.Position.x - panel.SmartRect.Width / 2 - SmartRect.Width / 2 - space,
            Position.y);
    }

    public void PlaceRightOf(GUIPanel panel)
    {
        PlaceRightOf(panel, 0);
    }
    public void PlaceRightOf(GUIPanel panel, float space)
    {
        // Also copies panel's y, unlike PlaceLeftOf, which keeps this panel's y.
        Position = new float2(
            panel.PositionX + panel.Width / 2 + Width / 2 + space,
            panel.PositionY);
    }

    public float2 RightOf(GUIPanel panel)
    {
        return RightOf(panel, 0);
    }

    public float2 RightOf(GUIPanel panel, float gap)
    {
        // Returns the position PlaceRightOf(panel, gap) would set, without moving this panel.
        return new float2(
            panel.PositionX + panel.Width / 2 + Width / 2 + gap,
            panel.PositionY);
    }

    public void PlaceAboveOf(GUIPanel panel, float spaceY)
    {
        // Above means a smaller y here. x stays as it is.
        Position = new float2(Position.x,
                              panel.Position.y - panel.SmartRect.Height / 2 - SmartRect.Height / 2 - spaceY);
    }

    public void PlaceAboveOf(GUIPanel panel, float offsetX, float offsetY)
    {
        // offsetX is added to this panel's current x, not to panel's x, so repeated calls keep
        // shifting the panel sideways.
        Position = new float2(Position.x + offsetX,
                              panel.Position.y - panel.SmartRect.Height / 2 - SmartRect.Height / 2 - offsetY);
    }

    public void PlaceBelowOf(GUIPanel panel)
    {
        PlaceBelowOf(panel, 0);
    }

    public void PlaceBelowOf(GUIPanel panel, float space)
    {
        // A larger y is below, the mirror of PlaceAboveOf; x is copied from panel.
        Position = new float2(panel.PositionX,
                              panel.PositionY + panel.Height / 2 + Height / 2 + space);
    }

    public float2 BelowOf(GUIPanel panel)
    {
        return BelowOf(panel, 0);
    }

    public float2 BelowOf(GUIPanel panel, float gap)
    {
        // Returns the position PlaceBelowOf(panel, gap) would set, without moving this panel.
        return new float2(
            panel.Position.x,
            panel.Position.y + panel.Height / 2 + Height / 2 + gap);
    }

    public virtual T Find<T>() where T : GUIPanel
    {
        GUIPanel result;
        // Searches direct children only and returns the first one of type T in list order.
        result = children.Find(delegate(GUIPanel entry) { return entry is T; });
        if (result != null)
        {
            return result as T;
        }
        return null;
    }

    public virtual T Find<T>(string name) where T : GUIPanel
    {
        // Names are compared with string equality, so a child with no name set matches only
        // string.Empty.
        GUIPanel result = children.Find(delegate(GUIPanel entry) { return entry is T && entry.Name == name; });
        if (result != null)
        {
            return result as T;
        }
        return null;
    }

    public virtual T Find<T>(System.Predicate<T> match) where T : GUIPanel
    {
        GUIPanel result = children.Find(delegate(GUIPanel entry) { return entry is T && match(entry as T); });
        if (result != null)
        {
            return result as T;
        }
        return null;
    }

    public virtual T FindRecoursively<T>() where T : GUIPanel
    {
        return FindRecoursively<T>(delegate(T child) { return true; });
    }

    public virtual T FindRecoursively<T>(string name) where T : GUIPanel
    {
        return FindRecoursively<T>(delegate(T child) { return child.Name == name; });
    }

    public virtual T FindRecoursively<T>(System.Predicate<T> match) where T : GUIPanel
    {
        // Depth-first and pre-order: a child is tested before its subtree, and the first hit wins,
        // so a match deep under an earlier child beats a later sibling.
        foreach (GUIPanel child in Children)
        {
            if (child is T && match(child as T))
            {
                return child as T;
            }
            T result = child.FindRecoursively<T>(match);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    public virtual List<T> FindAll<T>() where T : GUIPanel
    {
        return FindAll<T>(delegate(T child) { return true; });
    }

    public virtual List<T> FindAll<T>(System.Predicate<T> match) where T : GUIPanel
    {
        List<T> result = new List<T>();
        // Only direct children are tested; FindAllRecoursively also walks the subtrees.
        foreach (GUIPanel child in Children)
        {
            if (child is T && match(child as T))
            {
                result.Add(child as T);
            }
        }
        return result;
    }
    public virtual List<T> FindAllRecoursively<T>() where T : GUIPanel
    {
        return FindAllRecoursively<T>(delegate(T child) { return true; });
    }

    public virtual List<T> FindAllRecoursively<T>(System.Predicate<T> match) where T : GUIPanel
    {
        List<T> result = new List<T>();
        foreach (GUIPanel child in Children)
        {
            // Each child is tested before its own subtree, which is searched whether or not the
            // child matches.
            if (child is T && match(child as T))
            {
                result.Add(child as T);
            }
            result.AddRange(child.FindAllRecoursively<T>(match));
        }
        return result;
    }

    public virtual List<GUIPanel> Children
    {
        get
        {
            return children;
        }
    }

    public virtual void InsertPanel(GUIPanel panel)
    {
        // Index 0 is drawn first, so it sits beneath the other children, and mouse and key
        // dispatch reach it before them.
        children.Insert(0, panel);
        // Links the child's rect to this panel's root rect.
        panel.Parent = root;
    }

    public virtual void AddPanel(GUIPanel panel)
    {
        children.Add(panel);
        panel.Parent = root;
    }
    public virtual void AddPanel(GUIPanel panel, float2 position)
    {
        panel.Position = position;
        AddPanel(panel);
    }

    public virtual void RemovePanel(GUIPanel panel)
    {
        // Only takes the panel out of the list; its rect keeps its Parent link.
        children.Remove(panel);
    }

    public virtual void Clear()
    {
        children.Clear();
    }
    public virtual bool Contains(float2 point)
    {
        // Children are checked first, so a hit on any child that takes mouse input counts even
        // when this panel is MouseTransparent or the point lies outside its own rect.
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleMouseInput && Children[i].Contains(point))
            {
                return true;
            }
        }

        if (!MouseTransparent)
        {
            bool contains = root.AbsRect.Contains(point.ToV2());
            // This panel's own test sets the shared MouseOverAnyOldGuiElement flag; this method
            // only ever sets it to true and never clears it.
            GUIManager.MouseOverAnyOldGuiElement |= contains;
            return contains;
        }
        return false;
    }

    public virtual void RecalculateAbsCoords()
    {
        root.RecalculateAbsCoords();
        foreach (GUIPanel child in children)
        {
            child.RecalculateAbsCoords();
        }
    }

    public virtual bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        // Cleared first, so a press that misses leaves nothing behind for OnMouseUp.
        wasMouseDown = false;
        if (!HandleMouseInput)
        {
            return false;
        }
        // Every child that takes mouse input gets the press whatever the other children return, so
        // overlapping children can all record it.
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleMouseInput)
            {
                Children[i].OnMouseDown(mousePosition, mouseKey);
            }
        }
        // True if the point hits this panel or any of its children, through Contains.
        if (Contains(mousePosition))
        {
            wasMouseDown = true;
            return true;
        }
        return false;
    }

    public virtual void OnMouseMove(float2 mousePosition)
    {
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleMouseInput)
            {
                Children[i].OnMouseMove(mousePosition);
            }
        }
    }

    public virtual bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        // Only a panel that recorded a hit on the press passes the release on, and each child
        // checks its own wasMouseDown again. The result is true only if the release also lands
        // inside Contains.
        if (wasMouseDown)
        {
            wasMouseDown = false;
            if (!HandleMouseInput)
            {
                return false;
            }
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i].HandleMouseInput)
                {
                    Children[i].OnMouseUp(mousePosition, mouseKey);
                }
            }
            return Contains(mousePosition);
        }
        return false;
    }

    public virtual bool OnMouseScrollDown()
    {
        if (!HandleMouseInput)
        {
            return false;
        }
        // Unlike clicks, scrolling stops at the first child that takes it. A panel with no such
        // child never takes scroll itself.
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleMouseInput && Children[i].OnMouseScrollDown())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnMouseScrollUp()
    {
            if (!HandleMouseInput)
            {
                return false;
            }
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i].HandleMouseInput && Children[i].OnMouseScrollUp())
                {
                    return true;
                }
            }
            return false;
    }

    public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        // A mapped action is claimed on key down, but its callback runs only in OnKeyUp, so one
        // press fires it once. Children are asked in list order until one claims it.
        if (handlers.ContainsKey(action))
        {
            return true;
        }

        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleKeyboardInput && Children[i].OnKeyDown(keyboardKey, action))
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (handlers.ContainsKey(action))
        {
            // Runs the callback here rather than on key down; the matching OnKeyDown has already
            // claimed the action.
            handlers[action]();
            return true;
        }

        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleKeyboardInput && Children[i].OnKeyUp(keyboardKey, action))
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        // By default no panel takes joystick axis input.
        return false;
    }

    /// <summary>
    /// Unlike mouse input, this does not depend on IsRendered, so a parent still passes key actions
    /// to hidden children.
    /// </summary>
    public virtual bool HandleKeyboardInput
    {
        get
        {
            return true;
        }
    }

    public virtual bool HandleJoystickAxesInput
    {
        get
        {
            return handleJoystickAxesInput && IsRendered;
        }
        set
        {
            handleJoystickAxesInput = value;
        }
    }

    public virtual bool HandleMouseInput
    {
        get
        {
            // A hidden panel reports false whatever the stored flag says, which keeps it out of
            // mouse dispatch, Contains and the tooltip search.
            return handleMouseInput && IsRendered;
        }
        set
        {
            handleMouseInput = value;
        }
    }

    public void SetTooltip(string text)
    {
        // Reuses the tooltip object when it is already a label tooltip and only changes its text;
        // any other tooltip type, or none, is replaced.
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedLabelTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedLabelTooltip(text);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedLabelTooltip).SetText(text);
        }
    }

    public void SetTooltip(string label, Action hotKey)
    {
        // Same reuse rule as the label version, keyed on the hotkey tooltip type.
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedHotkeyTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedHotkeyTooltip(label, hotKey);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedHotkeyTooltip).SetText(label, hotKey);
        }
    }

    public void SetTooltip(ShipItem item)
    {
        // A null item leaves the current tooltip unchanged.
        if (item == null)
        {
            return;
        }
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedItemTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedItemTooltip(item);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedItemTooltip).SetItem(item);
        }
    }

    public void SetTooltip(GUICard card)
    {
        // Uses the same item tooltip type as SetTooltip(ShipItem), so switching between an item
        // and a card reuses one object.
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedItemTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedItemTooltip(card);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedItemTooltip).SetItem(card);
        }
    }

    public void SetTooltip(ShipBuff buff)
    {
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedBuffTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedBuffTooltip(buff);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedBuffTooltip).SetBuff(buff);
        }
    }

    public void SetStoreToolTip(ShipItem item, ShopInventoryContainer exchangeType = ShopInventoryContainer.Ship, bool isSlotItem = false, bool condensedItemVersion = false)
    {
        // Picks the starter-kit or shop-item tooltip by the item's runtime type. The tooltip is
        // replaced only when its type differs; a null tooltip fails the is test and is replaced
        // too.
        if (item is StarterKit)
        {
            if(!(advancedTooltip is Gui.Tooltips.GuiAdvancedStarterKitTooltip))
                advancedTooltip = new Gui.Tooltips.GuiAdvancedStarterKitTooltip();
            (advancedTooltip as Gui.Tooltips.GuiAdvancedStarterKitTooltip).SetStarterKit(item as StarterKit);
        }
        else
        {
            if (!(advancedTooltip is Gui.Tooltips.GuiAdvancedShopItemTooltip))
                advancedTooltip = new Gui.Tooltips.GuiAdvancedShopItemTooltip();
            (advancedTooltip as Gui.Tooltips.GuiAdvancedShopItemTooltip).SetShopItem(item, exchangeType, condensedItemVersion, false, isSlotItem);
        }

        // Upgrade and sale info is added only for items from a container other than Ship, or for
        // slot items.
        if (exchangeType != ShopInventoryContainer.Ship || isSlotItem)
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedCardTooltip).ShowUpgradeSaleInfo(item);
        }
    }

    public void SetTooltip(ShipAbility ability, GUICard card)
    {
        if (advancedTooltip == null || !(advancedTooltip is Gui.Tooltips.GuiAdvancedAbilityTooltip))
        {
            advancedTooltip = new Gui.Tooltips.GuiAdvancedAbilityTooltip(ability, card);
        }
        else
        {
            (advancedTooltip as Gui.Tooltips.GuiAdvancedAbilityTooltip).SetItem(ability, card);
        }
    }

    /// <summary>
    /// Returns true when this panel or a descendant showed a tooltip, so callers can stop
    /// searching.
    /// </summary>
    public virtual bool OnShowTooltip(float2 mousePosition)
    {
        if (!isRendered)
        {
            return false;
        }
        // A rendered panel with mouse input switched off still searches its children when the
        // point lies inside Contains.
        if (!HandleMouseInput && !Contains(mousePosition))
        {
            return false;
        }
        // Children are tried first, so the innermost panel with a tooltip under the mouse wins
        // over its ancestors.
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].HandleMouseInput && Children[i].Contains(mousePosition) && Children[i].OnShowTooltip(mousePosition))
            {
                return true;
            }
        }
        if (IsRendered && Contains(mousePosition) && advancedTooltip != null)
        {
            Game.TooltipManager.ShowTooltip(advancedTooltip);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts down by Time.deltaTime while updated, runs the handler when the count reaches zero,
    /// and restarts from interval. It starts hidden but with IsUpdated set, so a parent's Update
    /// drives it without drawing it. timeLeft starts at 0, so the first Update fires at once unless
    /// Reset was called.
    /// </summary>
    protected class Timer : GUIPanel
    {
        private float timeLeft;
        private float interval;
        private bool once;
        private Gui.AnonymousDelegate Handler;

        public Timer(float interval, Gui.AnonymousDelegate handler)
        {
            this.interval = interval;
            this.Handler = handler;
            IsRendered = false;
            IsUpdated = true;
        }

        public Timer(float interval, Gui.AnonymousDelegate handler, bool once)
            : this(interval, handler)
        {
            this.once = once;
        }

        /// <summary>
        /// Sets a full interval again but also stops updates; Awake must follow to start the
        /// countdown again.
        /// </summary>
        public void Reset()
        {
            timeLeft = interval;
            IsUpdated = false;
        }

        public void Awake()
        {
            IsUpdated = true;
        }

        public void SetInterval(float interval)
        {
            // Takes effect at the next Reset or after the next fire, not on the countdown already
            // running.
            this.interval = interval;
        }

        public override void Update()
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                // A once timer clears IsUpdated before the handler runs, so a handler that calls
                // Awake keeps it running.
                if (once)
                {
                    IsUpdated = false;
                }
                Handler.Invoke();
                // Overshoot is dropped: with interval 0.5 and frames of 0.2 s, the count goes 0.5,
                // 0.3, 0.1, -0.1, fires and restarts at 0.5, so fires fall later than exact
                // multiples of the interval.
                timeLeft = interval;
            }
        }
    }

    #region Protected Fields

    /// <summary>
    /// Maps actions to callbacks: OnKeyDown only claims a mapped action, and OnKeyUp runs its
    /// callback.
    /// </summary>
    protected Dictionary<Action, Gui.AnonymousDelegate> handlers;
    protected SmartRect root;
    protected List<GUIPanel> children;
    protected bool wasMouseDown;
    /// <summary>
    /// Makes Contains skip this panel's own rect while still counting hits on its children.
    /// </summary>
    public bool MouseTransparent = false;
    protected Gui.Tooltips.GuiAdvancedTooltipBase advancedTooltip = null;
    #endregion Protected Fields

    #region Private Fields

    private bool isDebug = false;
    private bool isRendered = false;
    protected bool isUpdated = false;
    private bool handleMouseInput = true;
    private bool handleJoystickAxesInput = true;
    private string name = string.Empty;
    #endregion Private Fields
}
