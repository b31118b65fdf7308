/*
 * Runs the shop screen, where the player moves ship items between the store, the hold, the locker
 * and the active ship's slots (the paper doll). Items move either by the list and tab buttons or
 * by drag and drop. The constructor builds every sub-panel from a loaded layout description and
 * wires their handlers back into this class. Each Update rebuilds the visible item list from the
 * selected tab, the type filter and the equipable checkbox, then refreshes whichever paper doll is
 * shown. Most moves go through confirmWindow, which holds the item, the count and the target slot;
 * the OnConfirm* callbacks read those fields, call MoveTo and hide the window.
 */
using BsgoEditor.GUIEditor;
using Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopWindow : GUIPanel
{
    #region [Classes]
    /// <summary>
    /// Signature of HandlerClose, which OnCloseButton invokes before hiding the window.
    /// </summary>
    public delegate void Handlr();
    #endregion

    #region [Variables]
    /// <summary>
    /// Chooses which container GetInventoryItemList returns and which branch the button and drop
    /// handlers take.
    /// </summary>
    private ShopInventoryContainer selectedTab;
    /// <summary>
    /// One button per container; besides switching tabs, each button's area is also a drop target
    /// tested with Contains(toPos) in OnDADDropItem.
    /// </summary>
    private readonly Dictionary<ShopInventoryContainer, GUIButtonNew> tabs = new Dictionary<ShopInventoryContainer, GUIButtonNew>();

    private readonly GUIShopTypeFilter typeFilter;
    private readonly GUIShopConfirmWindow confirmWindow;
    private readonly GUIShopUpgradeWindow upgradeWindow;
    private readonly GUIShopFilledHoldWindow filledholdWindow;
    private readonly GUIShopItemIsReplaceableOnlyWindow itemIsReplaceableOnlyWindow;
    private readonly GUIShopPaperDoll paperDoll;
    private readonly GUIShopPaperDollStarterKit paperDollStarterKit;
    private readonly GUIShopInventoryList inventoryList;
    private readonly GUIShopDragAndDrop dragAndDrop;
    private readonly GUIShopInfoWindow infoWindow;
    private readonly GUIResourcePanel resourcePanel;
    private readonly GUICheckBox equipableOnlyCheckbox;
    private readonly GUIButtonNew getCubitsButton;
    private readonly GUIButtonNew sellJunkButton;
    /// <summary>
    /// Created lazily on the first sell-junk click and reused after that, so it stays null until
    /// then.
    /// </summary>
    private GUIShopSellJunkWindow sellJunkConfirmWindow;
    /// <summary>
    /// Both glow fields stay null until happy hour first becomes active in OnHappyHourChanged;
    /// RecalculateAbsCoords and the IsRendered setter check the panel for null.
    /// </summary>
    private GuiFadingImage specialOfferCubits;
    private GuiFadingImagePanel specialOfferCubitsPanel;
    private readonly GUIScrollBox scrollBox;

    /// <summary>
    /// Optional; OnCloseButton checks it for null before calling it.
    /// </summary>
    public Handlr HandlerClose;

    // The current shopmodel, if the shop is open.
    Shop shopModel;
    #endregion

    public ShopWindow()
        : base(null)
    {
        // Starts off; the IsRendered setter switches it on and off together with rendering.
        IsUpdated = false;

        JWindowDescription jdescr = BsgoEditor.GUIEditor.Loaders.LoadResource(@"GUI/EquipBuyPanel/gui_main_layout");

        // Add background image
        GUIImageNew backroundImage = (jdescr["background_image"] as JImage).CreateGUIImageNew(root);
        // The root takes the background image's size, so the layout pivots below are positioned
        // relative to it.
        root.Width = backroundImage.Rect.width;
        root.Height = backroundImage.Rect.height;
        AddPanel(backroundImage);

        AddPanel((jdescr["tip_label"] as JLabel).CreateGUILabelNew(root));

        // Add inventory grid
        inventoryList = new GUIShopInventoryList(root);
        inventoryList.Position = (jdescr["inventory_pivot"] as JPivot).position;
        inventoryList.HandlerUpperButton = OnAugmentButton;
        inventoryList.HandlerButton = OnInventoryButton;
        inventoryList.HandlerDetailsButton = OnInventoryDetailsButton;
        AddPanel(inventoryList);

        // Add paper doll
        paperDoll = new GUIShopPaperDoll(root);
        paperDoll.Position = (jdescr["papperdoll_pivot"] as JPivot).position;
        paperDoll.HandlerUpgradeButton = OnPapperDollUpgradeButton;
        AddPanel(paperDoll);

        // Add paper doll starter kit
        paperDollStarterKit = new GUIShopPaperDollStarterKit(root);
        // Shares the paper doll's pivot; Update renders exactly one of the two dolls depending on
        // whether a starter kit is selected.
        paperDollStarterKit.Position = (jdescr["papperdoll_pivot"] as JPivot).position;
        AddPanel(paperDollStarterKit);
        paperDollStarterKit.IsRendered = false;
        // Clicking an item in the starter kit doll runs the same handler as the inventory list
        // button, so it acts on the selected list item.
        paperDollStarterKit.HandlerButton = OnInventoryButton;

        // Add tabs select button
        tabs[ShopInventoryContainer.Store] = (jdescr["tab_store_button"] as JButton).CreateGUIButtonNew(root);
        tabs[ShopInventoryContainer.Store].Handler = OnTabStoreButton;
        tabs[ShopInventoryContainer.Store].SetTooltip("%$bgo.shop.store_tooltip%");
        AddPanel(tabs[ShopInventoryContainer.Store]);

        tabs[ShopInventoryContainer.Hold] = (jdescr["tab_hold_button"] as JButton).CreateGUIButtonNew(root);
        tabs[ShopInventoryContainer.Hold].Handler = OnTabHoldButton;
        tabs[ShopInventoryContainer.Hold].SetTooltip("%$bgo.shop.hold_tooltip%");
        AddPanel(tabs[ShopInventoryContainer.Hold]);

        tabs[ShopInventoryContainer.Locker] = (jdescr["tab_locker_button"] as JButton).CreateGUIButtonNew(root);
        tabs[ShopInventoryContainer.Locker].Handler = OnTabLockerButton;
        tabs[ShopInventoryContainer.Locker].SetTooltip("%$bgo.shop.locker_tooltip%");
        AddPanel(tabs[ShopInventoryContainer.Locker]);

        // Add GetCubits button
        getCubitsButton = (jdescr["getcubits_button"] as JButton).CreateGUIButtonNew(root);
        getCubitsButton.Handler = OnGetCubits;
        getCubitsButton.SetTooltip("%$bgo.common.get_cubits_tooltip%");
        AddPanel(getCubitsButton);

        // Subscribes and then calls the handler once, so the glow matches the current happy hour
        // state from the start.
        Game.SpecialOfferManager.OnHappyHourChanged += OnHappyHourChanged;
        OnHappyHourChanged(Game.SpecialOfferManager.IsHappyHourActive());

        // Add close button
        GUIButtonNew closeButton = (jdescr["close_button"] as JButton).CreateGUIButtonNew(root);
        // The click sound is cleared here because OnCloseButton plays the window-close sound
        // itself.
        closeButton.PressSound = null;
        closeButton.Handler = OnCloseButton;
        AddPanel(closeButton);

        // Add scrollbox
        scrollBox = new GUIScrollBox(437, root);
        scrollBox.Position = (jdescr["scrollbox_pivot"] as JPivot).position;
        // The range starts at zero; Update sets it to the current list's item count each frame,
        // with 5 items in view at a time.
        scrollBox.MaxRange = 0;
        scrollBox.ViewRange = 5;
        scrollBox.Handler = OnUpdateScroll;
        AddPanel(scrollBox);

        // The checkbox textures and size are described in code, not taken from the layout file.
        var checkboxDescr = new JButton()
        {
            normalTexture = @"GUI/Common/checkbox",
            overTexture = @"GUI/Common/checkbox_over",
            pressedTexture = @"GUI/Common/checkbox_x",
            size = new float2(18.0f, 18.0f),
            alignment = Align.MiddleLeft
        };

        equipableOnlyCheckbox = new GUICheckBox(checkboxDescr);
        equipableOnlyCheckbox.Position = (jdescr["equipable_checkbox_pivot"] as JPivot).position;
        equipableOnlyCheckbox.Text = "%$bgo.shop.show_only_equipable_items%";
        equipableOnlyCheckbox.TextLabel.Alignment = TextAnchor.MiddleLeft;
        equipableOnlyCheckbox.TextLabel.Position = new float2(14.0f, 0.0f);
        equipableOnlyCheckbox.TextLabel.Font = Options.FontBGM_BT;
        equipableOnlyCheckbox.TextLabel.FontSize = 14;
        // Passes the checkbox's pressed state after the click to the click handler.
        equipableOnlyCheckbox.Handler = () =>
        {
            OnEquipableOnlyCheckboxClick(equipableOnlyCheckbox.IsPressed);
        };
        AddPanel(equipableOnlyCheckbox);

        // Add button that nukes all junk in cargo hold.
        sellJunkButton = new GUIButtonNew("%$bgo.shop.sell_junk%");
        sellJunkButton.TextLabel.WordWrap = true;
        sellJunkButton.TextLabel.Font = Options.FontBGM_BT;
        sellJunkButton.TextLabel.FontSize = 14;
        // Placed at the checkbox position and shifted 150 units left.
        sellJunkButton.Position = equipableOnlyCheckbox.Position;
        sellJunkButton.PositionX -= 150;
        sellJunkButton.Width = 170;
        sellJunkButton.Height = 32;
        sellJunkButton.TextLabel.Alignment = TextAnchor.MiddleCenter;
        sellJunkButton.Handler  = () =>
        {
            // Built on first use; later clicks reuse the same window.
            if (sellJunkConfirmWindow == null)
            {
                sellJunkConfirmWindow = new GUIShopSellJunkWindow(root);
                AddPanel(sellJunkConfirmWindow);
            }
            sellJunkConfirmWindow.Show();
            // The message carries the confirm window itself as its payload.
            FacadeFactory.GetInstance().SendMessage(Message.ShopSellJunkConfirm, sellJunkConfirmWindow);
        };
        AddPanel(sellJunkButton);

        // Add Catalog
        typeFilter = new GUIShopTypeFilter(root);
        typeFilter.Position = (jdescr["typefilter_pivot"] as JPivot).position;
        typeFilter.Handler = OnSelectTypeFilter;
        typeFilter.Size = new float2(48, 530);
        AddPanel(typeFilter);

        // Add RESOURCE panel
        resourcePanel = new GUIResourcePanel(root);
        resourcePanel.Position = (jdescr["resource_pivot"] as JPivot).position;
        AddPanel(resourcePanel);

        // Add DRAG AND DROP component
        dragAndDrop = new GUIShopDragAndDrop(root);
        dragAndDrop.HandlerGetItem = OnDADGetItem;
        dragAndDrop.HandlerDropItem = OnDADDropItem;
        AddPanel(dragAndDrop);

        // Add confirm window
        confirmWindow = new GUIShopConfirmWindow(root);
        AddPanel(confirmWindow);

        // Add upgrade window
        upgradeWindow = new GUIShopUpgradeWindow(root);
        upgradeWindow.HandlerYes = OnUpgradeYesButton;
        AddPanel(upgradeWindow);

        // Add filled hold window
        filledholdWindow = new GUIShopFilledHoldWindow(root);
        AddPanel(filledholdWindow);

        // Add item is replaceable only window
        itemIsReplaceableOnlyWindow = new GUIShopItemIsReplaceableOnlyWindow(root);
        AddPanel(itemIsReplaceableOnlyWindow);

        infoWindow = new GUIShopInfoWindow(root);
        AddPanel(infoWindow);

        // Centres the root before the first tab selection; SelectTab(Store) also turns the
        // equipable-only checkbox on.
        RecalculateAbsCoords();
        SelectTab(ShopInventoryContainer.Store);
    }

    public override bool IsRendered
    {
        get { return base.IsRendered; }
        set
        {
            // The shop is taken from the room level, or from the space level when the room level
            // has none; it is dropped on hide, so the Store tab shows nothing while hidden.
            if (value && shopModel == null)
                shopModel = RoomLevel.GetLevel().Shop ?? SpaceLevel.GetLevel().Shop;
            else if (!value && shopModel != null)
                shopModel = null;

            // The happy hour glow follows the window's visibility once it exists.
            if (specialOfferCubitsPanel != null)
                specialOfferCubitsPanel.IsRendered = value;

            IsUpdated = value;
            base.IsRendered = value;

            // Each time visibility is set while the Store tab is selected, the equipable-only
            // filter is forced back on.
            if ((selectedTab == ShopInventoryContainer.Store) && !equipableOnlyCheckbox.IsPressed)
                equipableOnlyCheckbox.Toggle();
        }
    }

    public override bool IsBigWindow { get { return true; } }


    /// <summary>
    /// Read on every list rebuild in GetInventoryItemList.
    /// </summary>
    private bool ShowOnlyEquipableItems { get { return equipableOnlyCheckbox.IsPressed; } }

    /// <summary>
    /// The list picks up the new checkbox state on the next Update through ShowOnlyEquipableItems.
    /// </summary>
    private void OnEquipableOnlyCheckboxClick(bool isEnabled)
    {
    }

    /// <summary>
    /// Builds the glow overlay when happy hour starts and no glow panel is registered with the GUI
    /// manager, and closes it when happy hour ends while one is registered. Coordinates are
    /// recalculated first so the button's absolute position is current. The glow reuses the
    /// button's tooltip, click handler and label, and fades over the given 5.
    /// </summary>
    private void OnHappyHourChanged(bool activeFlag)
    {
        if (activeFlag && !Game.GUIManager.panels.Contains(specialOfferCubitsPanel))
        {
            RecalculateAbsCoords();
            getCubitsButton.RecalculateAbsCoords();

            Vector2 getCubitsButtonSize = float2.ToV2(getCubitsButton.Size);
            specialOfferCubitsPanel = new GuiFadingImagePanel(getCubitsButtonSize, Vector2.zero);

            specialOfferCubits = new GuiFadingImage(ResourceLoader.Load<Texture2D>("GUI/Common/Buttons/getcubits_glow"), 
                getCubitsButton.AdvancedTooltip, getCubitsButton.Handler, 5f, getCubitsButton.TextLabel);
            specialOfferCubits.Size = getCubitsButtonSize;
            RepositionCubitGlow();

            specialOfferCubitsPanel.AddChild(specialOfferCubits);
            // Takes the window's current visibility, so a glow created while the shop is hidden
            // stays hidden.
            specialOfferCubitsPanel.IsRendered = IsRendered;
        }
        else if (!activeFlag && Game.GUIManager.panels.Contains(specialOfferCubitsPanel))
            specialOfferCubitsPanel.Close();
    }

    /// <summary>
    /// Puts the glow panel at the button's absolute position minus half the button size; with the
    /// button at (400, 300) and sized 120x40, the panel goes to (340, 280).
    /// </summary>
    private void RepositionCubitGlow()
    {
        Vector2 getCubitsButtonSize = float2.ToV2(getCubitsButton.Size);
        specialOfferCubitsPanel.Position = float2.ToV2(getCubitsButton.SmartRect.AbsPosition) - 
            new Vector2(getCubitsButtonSize.x / 2, getCubitsButtonSize.y / 2);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Each opening asks the server for all current sales.
        ShopProtocol.GetProtocol().RequestAllSales();

        FeedbackProtocol.GetProtocol().ReportUiElementShown(FeedbackProtocol.UiElementId.ShopWindow);
    }

    protected override void OnHide()
    {
        base.OnHide();

        FeedbackProtocol.GetProtocol().ReportUiElementHidden(FeedbackProtocol.UiElementId.ShopWindow);
    }

    public override void RecalculateAbsCoords()
    {
        // Centres the root on screen by integer halves; a 1920x1080 screen gives (960, 540).
        root.Position = new float2(Screen.width / 2, Screen.height / 2);

        if (specialOfferCubitsPanel != null)
            RepositionCubitGlow();

        base.RecalculateAbsCoords();
    }

    /// <summary>
    /// Recomputes the list, tab label, scroll range, sell-junk state and paper doll every frame, so
    /// state changes from moves show up without explicit refresh calls.
    /// </summary>
    public override void Update()
    {
        ItemList inventoryItemList = GetInventoryItemList(typeFilter.SelectedFilter);
        inventoryList.UpdateData(inventoryItemList, selectedTab);

        // Builds a label suffix such as " (42/70)", where 70 is the hold capacity also used by
        // IsFilledHold and EnoughHoldForStarterKit.
        string holdCountString = (" (" + Game.Me.Hold.Count) + "/" + 70 + ")";
        tabs[ShopInventoryContainer.Hold].Text = BsgoLocalization.Get("bgo.EquipBuyPanel.gui_main_layout.label_0") + holdCountString;

        // A null list, such as a store with no shop model, leaves nothing to scroll.
        scrollBox.MaxRange = inventoryItemList != null ? inventoryItemList.Count : 0;

        // The button ignores the mouse unless the hold contains junk.
        sellJunkButton.HandleMouseInput = Game.Me.Hold.ContainsJunk();

        // If visiting a store, and we use the hold tab to select a starter one, show the
        // starter kit paperdoll instead of the switching controls.
        StarterKit starterKit = inventoryList.StarterKitSelected(inventoryItemList);

        // Only one doll is rendered at a time; the starter kit doll previews the kit's contents in
        // the big layout.
        if (starterKit != null)
        {
            paperDoll.IsRendered = false;
            paperDollStarterKit.IsRendered = true;
            paperDollStarterKit.UpdateData(Game.Me.ActiveShip.Card.PaperdollLayoutBig, starterKit);
        }
        else
        {
            paperDoll.IsRendered = true;
            paperDollStarterKit.IsRendered = false;


            // With no ship card, the regular doll keeps its previous data.
            if (Game.Me.ActiveShip.Card != null)
            {
                // An item being dragged takes priority over the list selection for the doll's
                // preview.
                if (dragAndDrop.DraggedItem != null)
                    paperDoll.UpdateData(Game.Me.ActiveShip.Card, Game.Me.ActiveShip.Slots, dragAndDrop.DraggedItem);
                else
                    paperDoll.UpdateData(Game.Me.ActiveShip.Card, Game.Me.ActiveShip.Slots, GetSelectedItemFromInventory<ShipItem>());
            }
        }

        base.Update();
        // The resource panel sits 10 units left of the get-cubits button; coordinates are
        // recalculated after it moves.
        resourcePanel.PlaceLeftOf(getCubitsButton, 10f);
        RecalculateAbsCoords();
    }

    /// <summary>
    /// Shows a tooltip for the item under the mouse unless the confirm window is open. Over the
    /// starter kit doll only kit items count; otherwise a list item wins over a paper doll item,
    /// and the doll case passes true as the third tooltip argument.
    /// </summary>
    public override void OnMouseMove(float2 mousePosition)
    {
        bool showToolTip = false;
        if (!confirmWindow.IsRendered)
        {
            if (paperDollStarterKit.IsRendered)
            {
                ShipItem item = GetItemFromStarterKit(mousePosition);
                if (item != null)
                {
                    SetStoreToolTip(item, selectedTab, false, false);
                    infoWindow.Hide();
                    showToolTip = true;
                }
            }
            else
            {
                ShipItem item = GetItemFromInventory<ShipItem>(mousePosition);
                ShipItem itemPapper = GetItemFromPapperDoll(mousePosition);
                if (item != null)
                {
                    SetStoreToolTip(item, selectedTab, false, false);
                    infoWindow.Hide();
                    showToolTip = true;
                }
                else if (itemPapper != null)
                {
                    SetStoreToolTip(itemPapper, selectedTab, true, false);
                    infoWindow.Hide();
                    showToolTip = true;
                }
            }
        }

        if (showToolTip)
        {
            // When the mouse is over an inventory slot, the tooltip is pinned to that slot's
            // rectangle instead of following the mouse; doll tooltips keep the default placement.
            Rect? rc = inventoryList.GetSlotRect(mousePosition);

            if (rc != null)
            {
                AdvancedTooltip.Parent = new SRect(rc.Value);
                AdvancedTooltip.UseMousePosition = false;
            }
        }
        else
            advancedTooltip = null;

        base.OnMouseMove(mousePosition);
    }

    /// <summary>
    /// A right click opens the upgrade window: read-only (false) for store items, true for owned
    /// items. The list and the doll are checked independently, so both can fire on one click.
    /// </summary>
    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey == KeyCode.Mouse1)
        {
            ShipItem item = GetItemFromInventory<ShipItem>(mousePosition);
            if (item != null && item.IsLoaded)
            {
                if (selectedTab == ShopInventoryContainer.Store) GuiUpgradeWindow.ShowWindow(item, false);
                else GuiUpgradeWindow.ShowWindow(item, true);
            }

            ShipSlot slot = GetSlotFromPapperDoll(mousePosition);
            if (slot != null && slot.System != null && slot.System.IsLoaded)
            {
                GuiUpgradeWindow.ShowWindow(slot);
            }
        }

        // Any click closes the info window before the base handles the click.
        infoWindow.Hide();
        return base.OnMouseDown(mousePosition, mouseKey);
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        infoWindow.Hide();
        return base.OnMouseUp(mousePosition, mouseKey);
    }

    /// <summary>
    /// Changes the type filter from outside and resets scrolling the same way a filter click does.
    /// </summary>
    public void SelectCategory(ShopCategory category, ShopItemType itemType)
    {
        typeFilter.SelectCategory(category, itemType);
        OnSelectTypeFilter();
    }


    // Drag and Drop handlers
    
    private void OnDADGetItem(float2 fromPos, out ShipItem item, out GUIPanel fromPanel)
    {
        if (inventoryList.Contains(fromPos))
        {
            ShipItem inventoryItem = this.GetItemFromInventory<ShipItem>(fromPos);
            if (inventoryItem != null)
            {
                item = inventoryItem;
                fromPanel = inventoryList;
                return;
            }
        }
        else if (paperDoll.IsRendered && paperDoll.Contains(fromPos))
        {
            ShipItem paperItem = GetItemFromPapperDoll(fromPos);
            if (paperItem != null)
            {
                item = paperItem;
                fromPanel = paperDoll;
                return;
            }
        }
        item = null;
        fromPanel = null;
    }

    /// <summary>
    /// Non-weapon systems with abilities need a toolbar slot; at 10 entries the toolbar counts as
    /// full, an info box is shown and true is returned.
    /// </summary>
    private bool ReachAbilityLimit(ShipSystem system)
    {
        if (system.Card.SlotType != ShipSlotType.weapon && system.Card.AbilityCards.Length > 0 && Game.Me.ActiveShip.AbilityToolbar.Count == 10)
        {
            new InfoBox("%$bgo.shop.activation_slots_full%").Show();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves a drop by destination: replaceable-only items first, then the paper doll, the item
    /// list, and the Store, Hold and Locker tabs. Within each destination, the source comes from
    /// fromPanel and selectedTab. Most outcomes open confirmWindow with a callback and play a
    /// sound; refusals play the illegal-action sound.
    /// </summary>
    private void OnDADDropItem(float2 fromPos, float2 toPos, GUIPanel fromPanel)
    {
        // Items at both ends are looked up in the list first and then in the doll.
        ShipSystem fromSystem = this.GetItemFromInventory<ShipSystem>(fromPos)
            ?? GetItemFromPapperDoll(fromPos);
        ShipSystem toSystem = this.GetItemFromInventory<ShipSystem>(toPos)
            ?? GetItemFromPapperDoll(toPos);
        ShipSlot toSlot = GetSlotFromPapperDoll(toPos);

        // Applies when either end holds a replaceable-only system; these are never sold or bought
        // here, only moved or installed.
        if ((fromSystem != null && fromSystem.Card.ReplaceableOnly) || (toSystem != null && toSystem.Card.ReplaceableOnly))
        {
            // Dropping an item onto itself does nothing.
            if (toSystem == fromSystem)
            {
                return;
            }
            // Direct tab moves below apply only to list items, not to systems dragged out of the
            // doll.
            bool fromPaperDoll = paperDoll.Contains(fromPos);

            // Replaceable-only list items dropped on the Locker or Hold tab move there at once,
            // with no confirmation.
            if (fromSystem != null && !fromPaperDoll && tabs[ShopInventoryContainer.Locker].Contains(toPos))
            {
                fromSystem.MoveTo(Game.Me.Locker);
                return;
            }
            else if (fromSystem != null && !fromPaperDoll && tabs[ShopInventoryContainer.Hold].Contains(toPos))
            {
                fromSystem.MoveTo(Game.Me.Hold);
                return;
            }

            // Otherwise an install is offered if the system fits the target slot and the ability
            // toolbar has room.
            if (CheckSystemForSlot(fromSystem, toSlot) && !ReachAbilityLimit(fromSystem))
            {
                GUISound.Instance.OnEquip();
                confirmWindow.ShowInstall(fromSystem, toSlot, OnConfirmMoveToPapperDoll);
            }
            // if replaceable system canot be put into a paperdolle or in a locker, then put to the locker without asking
            else if (tabs[ShopInventoryContainer.Locker].Contains(toPos))
            {
                fromSystem.MoveTo(Game.Me.Locker);
            }
            else
            {
                GUISound.Instance.OnIllegalAction();
                itemIsReplaceableOnlyWindow.Show();
            }
        }
        else if (paperDoll.IsRendered && paperDoll.Contains(toPos))
        {
            // From inventory to slot
            if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Hold)
            {
                // Hold to slot: install after the slot and ability checks.
                ShipSystem system = this.GetItemFromInventory<ShipSystem>(fromPos);
                ShipSlot slot = GetSlotFromPapperDoll(toPos);
                if (CheckSystemForSlot(system, slot) && !ReachAbilityLimit(system))
                {
                    GUISound.Instance.OnEquip();
                    confirmWindow.ShowInstall(system, slot, OnConfirmMoveToPapperDoll);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            else if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Store)
            {
                // Store to slot: the item must fit the slot and be affordable; the confirm window
                // offers install or buy-to-hold through two callbacks.
                ShipSystem system = this.GetItemFromInventory<ShipSystem>(fromPos);
                ShipSlot slot = GetSlotFromPapperDoll(toPos);

                if (CheckSystemForSlot(system, slot) && !ReachAbilityLimit(system))
                {
                    // CanBuyThisItem also reports unique items that are already owned; only
                    // missing resources are reported here.
                    if (CanBuyThisItem(system))
                    {
                        GUISound.Instance.OnEquip();
                        confirmWindow.ShowBuyInstall(system, slot, OnConfirmMoveToPapperDoll, OnConfirmMoveToHold);
                    }
                    else
                    {
                        GUISound.Instance.OnIllegalAction();
                        FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, system.ShopItemCard.BuyPrice.GetMissingResources());
                    }
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            else if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Locker)
            {
                // Locker to slot: same checks and confirmation as Hold to slot.
                ShipSystem system = this.GetItemFromInventory<ShipSystem>(fromPos);
                ShipSlot slot = GetSlotFromPapperDoll(toPos);
                if (CheckSystemForSlot(system, slot) && !ReachAbilityLimit(system))
                {
                    GUISound.Instance.OnEquip();
                    confirmWindow.ShowInstall(system, slot, OnConfirmMoveToPapperDoll);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            // From slot to slot
            else if (fromPanel == paperDoll)
            {
                // Slot to slot: dropping back on the same slot is ignored.
                ShipSlot fromSlot = GetSlotFromPapperDoll(fromPos);
                ShipSlot toSlot1 = GetSlotFromPapperDoll(toPos);

                if (fromSlot != toSlot1)
                {
                    ShipSystem system = fromSlot.System;

                    // The per-ship max count is not applied here, so a system that is already
                    // equipped can move between slots without hitting its own limit.
                    if (system != null && !system.IsBroken && toSlot1 != null && !toSlot1.Inoperable && CheckSystemForSlot(system, toSlot1, false))
                    {
                        GUISound.Instance.OnEquip();
                        confirmWindow.ShowSlotToSlot(system, toSlot1, OnConfirmMoveToPapperDoll);
                    }
                    else
                    {
                        GUISound.Instance.OnIllegalAction();
                    }
                }
            }
        }
        else if (inventoryList.Contains(toPos))
        {
            // Only drags from the doll are handled; a drop from the list onto the list does
            // nothing.
            ShipItem item = GetItemFromPapperDoll(fromPos);
            // From paper doll to inventory
            if (fromPanel == paperDoll && selectedTab == ShopInventoryContainer.Hold)
            {
                // Uninstalling to the hold needs room; a null item also shows the full-hold
                // window.
                if (item != null && !IsFilledHold(item))
                {
                    confirmWindow.ShowUninstall(item, OnConfirmMoveToHold);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                    filledholdWindow.Show();
                }
            }
            else if (fromPanel == paperDoll && selectedTab == ShopInventoryContainer.Store)
            {
                // Selling needs CanBeSold and an item level below 8; a level 8 item is refused.
                if ((item != null) && item.ShopItemCard.CanBeSold && (item.ItemGUICard.Level < 8))
                {
                    confirmWindow.ShowSellUninstall(item, OnConfirmMoveToStore);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            else if (fromPanel == paperDoll && selectedTab == ShopInventoryContainer.Locker)
            {
                // Uninstalling into the locker has no capacity check.
                if (item != null)
                {
                    confirmWindow.ShowUninstall(item, OnConfirmMoveToLocker);
                }
            }

        }
        else if (tabs[ShopInventoryContainer.Store].Contains(toPos))
        {
            // Drops on the Store tab sell items from the hold, the doll or the locker, all under
            // the same level-below-8 rule.
            if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Hold)
            {
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null)
                {
                    if (item.ShopItemCard.CanBeSold && (item.ItemGUICard.Level < 8)) confirmWindow.ShowSell(item, OnConfirmMoveToStore);
                    else 								                            GUISound.Instance.OnIllegalAction();
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            else if (fromPanel == paperDoll)
            {
                ShipItem item = GetItemFromPapperDoll(fromPos);
                if ((item != null) && item.ShopItemCard.CanBeSold && (item.ItemGUICard.Level < 8))
                {
                    confirmWindow.ShowSellUninstall(item, OnConfirmMoveToStore);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }

            }
            else if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Locker)
            {
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null)
                {
                    if (item.ShopItemCard.CanBeSold && (item.ItemGUICard.Level < 8)) confirmWindow.ShowSell(item, OnConfirmMoveToStore);
                    else 																GUISound.Instance.OnIllegalAction();
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }

        }
        else if (tabs[ShopInventoryContainer.Hold].Contains(toPos))
        {
            // Drops on the Hold tab: store items are bought only when HaveMoneyBuy passes, and
            // nothing happens otherwise. Then unaffordable reports missing resources, and a full
            // hold shows the full-hold window.
            if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Store)
            {
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null && Game.Me.Hold.HaveMoneyBuy(item))
                {
                    bool canBuy = CanBuyThisItem(item);
                    if (!IsFilledHold(item) && canBuy)
                    {
                        GUISound.Instance.OnBuy();
                        confirmWindow.ShowBuy(item, OnConfirmMoveToHold);
                    }
                    else
                    {
                        GUISound.Instance.OnIllegalAction();
                        if (!canBuy)
                        {
                            FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, item.ShopItemCard.BuyPrice.GetMissingResources());
                        }
                        else
                        {
                            filledholdWindow.Show();
                        }
                    }
                }
            }
            else if (fromPanel == paperDoll)
            {
                ShipItem item = GetItemFromPapperDoll(fromPos);
                if (item != null && !IsFilledHold(item))
                {
                    confirmWindow.ShowUninstall(item, OnConfirmMoveToHold);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                    filledholdWindow.Show();
                }
            }
            else if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Locker)
            {
                // Locker to hold moves at once with no confirmation, but only if the hold has
                // room.
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null && !IsFilledHold(item))
                {
                    item.MoveTo(Game.Me.Hold);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                    filledholdWindow.Show();
                }
            }

        }
        else if (tabs[ShopInventoryContainer.Locker].Contains(toPos))
        {
            // Buying into the locker checks money and uniqueness but not capacity.
            if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Store)
            {
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null && Game.Me.Hold.HaveMoneyBuy(item))
                {
                    if (CanBuyThisItem(item))
                    {
                        GUISound.Instance.OnBuy();
                        confirmWindow.ShowBuy(item, OnConfirmMoveToLocker);
                    }
                    else
                    {
                        GUISound.Instance.OnIllegalAction();
                        FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, item.ShopItemCard.BuyPrice.GetMissingResources());
                    }
                }
            }
            else if (fromPanel == inventoryList && selectedTab == ShopInventoryContainer.Hold)
            {
                ShipItem item = this.GetItemFromInventory<ShipItem>(fromPos);
                if (item != null)
                {
                    confirmWindow.ShowMoveToLocker(item, OnConfirmMoveToLocker);
                }
            }
            else if (fromPanel == paperDoll)
            {
                ShipItem item = GetItemFromPapperDoll(fromPos);
                if (item != null)
                {
                    confirmWindow.ShowUninstall(item, OnConfirmMoveToLocker);
                }
            }
        }
    }

    /// <summary>
    /// The confirm callbacks all move confirmWindow.Item with the count chosen in the window, cast
    /// to uint.
    /// </summary>
    void OnConfirmMoveToLocker()
    {
        confirmWindow.Item.MoveTo(Game.Me.Locker, (uint)confirmWindow.Count);
        confirmWindow.Hide();
    }

    void OnConfirmMoveToHold()
    {
        // The hold is checked again at confirm time; on failure the confirm window stays open and
        // the full-hold window is shown.
        if (IsFilledHold(confirmWindow.Item))
        {
            GUISound.Instance.OnIllegalAction();
            filledholdWindow.Show();
            return;
        }
        confirmWindow.Item.MoveTo(Game.Me.Hold, (uint)confirmWindow.Count);
        confirmWindow.Hide();
    }

    void OnConfirmMoveToStore()
    {
        // Selling moves the item into the current shop model, which is set while the window is
        // shown.
        confirmWindow.Item.MoveTo(shopModel, (uint)confirmWindow.Count);
        confirmWindow.Hide();
    }

    void OnConfirmMoveToPapperDoll()
    {
        confirmWindow.Item.MoveTo(confirmWindow.ToSlot, (uint)confirmWindow.Count);
        confirmWindow.Hide();
    }

    /// <summary>
    /// Wired as the first choice when buying a starter kit; passes true as the extra MoveTo
    /// argument.
    /// </summary>
    void OnConfirmAutoEquipMoveToHold()
    {
        confirmWindow.Item.MoveTo(Game.Me.Hold, (uint)confirmWindow.Count, true);
        confirmWindow.Hide();
    }
    // Tabs handlers
    void OnTabStoreButton()
    {
        SelectTab(ShopInventoryContainer.Store);
    }

    void OnTabHoldButton()
    {
        SelectTab(ShopInventoryContainer.Hold);
    }

    void OnTabLockerButton()
    {
        SelectTab(ShopInventoryContainer.Locker);
    }

    /// <summary>
    /// Presses only the chosen tab's button, resets scrolling to the top, forces the equipable
    /// filter on for the store and tells the type filter whether the store is shown.
    /// </summary>
    private void SelectTab(ShopInventoryContainer tabMark)
    {
        foreach (KeyValuePair<ShopInventoryContainer, GUIButtonNew> tab in tabs)
            tab.Value.IsPressed = (tab.Key == tabMark);

        selectedTab = tabMark;
        scrollBox.Value = 0;
        inventoryList.ViewFirst = 0;
        
        if ((selectedTab == ShopInventoryContainer.Store) && !equipableOnlyCheckbox.IsPressed)
            equipableOnlyCheckbox.Toggle();

        typeFilter.IsInShop(selectedTab == ShopInventoryContainer.Store);
    }


    // Augment handlers
    private void UseAugmentHandler(ItemCountable augment)
    {
        if (augment.Card.Action == AugmentActionType.SkillTime)
        {
            if (Game.Me.SkillBook.CurrentTrainingSkill == null)
                Game.GUIManager.Find<MessageBoxManager>().ShowNotifyBox("Not possible - no learning in progress");
            else
                UseAugmentDialog(augment);
        }
        else if (augment.Card.Action == AugmentActionType.LootItem)
        {
            GuiDialogPopupManager.ShowDialog(new GuiUIOMassActivationPopup(augment));
        }
        else
            UseAugmentDialog(augment);
    }

    /// <summary>
    /// The prompt joins a localization key with the item name; confirming the AskBox calls
    /// augment.Use.
    /// </summary>
    private void UseAugmentDialog(ItemCountable augment)
    {
        string question = "%$bgo.inflight_shop.use_augment% " + augment.ItemGUICard.Name + "?";
        new AskBox(question, augment.Use).Show();
    }


    // Upgrade window handlers
    private void OnUpgradeYesButton()
    {
        // Upgrades to the level chosen in the window, then hides it whether or not a system was
        // set.
        ShipSystem item = upgradeWindow.System;
        if (item != null) item.Upgrade(upgradeWindow.UpgradeToLevel);
        upgradeWindow.Hide();
    }


    // Inventory handlers
    public void OnAugmentButton()
    {
        // Acts only when the selected list item is a countable item whose card marks it as an
        // augment.
        ShipItem item = this.GetSelectedItemFromInventory<ShipItem>();

        if (item is ItemCountable && (item as ItemCountable).Card.IsAugment)
            UseAugmentHandler(item as ItemCountable);
    }

    /// <summary>
    /// Main action on the selected item, by tab: Hold offers a sale, Locker moves the item straight
    /// to the hold without confirmation, and Store offers a purchase.
    /// </summary>
    private void OnInventoryButton()
    {
        ShipItem item = this.GetSelectedItemFromInventory<ShipItem>();
        if (item != null)
        {
            if (selectedTab == ShopInventoryContainer.Hold)
            {
                if (item.ShopItemCard.CanBeSold)
                {
                    GUISound.Instance.OnBuy();
                    confirmWindow.ShowSell(item, OnConfirmMoveToStore);
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                }
            }
            else if (selectedTab == ShopInventoryContainer.Locker)
            {
                GUISound.Instance.OnBuy();
                item.MoveTo(Game.Me.Hold);
            }
            else if (selectedTab == ShopInventoryContainer.Store)
            {
                if (CanBuyThisItem(item))
                {
                    // Store purchases go by item kind: starter kits offer auto-equip or hold, ship
                    // paints go to the locker, and others go to the hold if there is room.
                    if (item is StarterKit)
                    {
                        GUISound.Instance.OnBuy();
                        confirmWindow.ShowBuyHoldInstall(item, OnConfirmAutoEquipMoveToHold, OnConfirmMoveToHold);
                    }
                    else if (item is ShipSystem && (item as ShipSystem).Card.SlotType == ShipSlotType.ship_paint)
                    {
                        GUISound.Instance.OnBuy();
                        confirmWindow.ShowBuy(item, OnConfirmMoveToLocker);
                    }
                    else if (!IsFilledHold(item))
                    {
                        GUISound.Instance.OnBuy();
                        confirmWindow.ShowBuy(item, OnConfirmMoveToHold);
                    }
                    else
                    {
                        GUISound.Instance.OnIllegalAction();
                        filledholdWindow.Show();
                    }
                }
                else
                {
                    GUISound.Instance.OnIllegalAction();
                    FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, item.ShopItemCard.BuyPrice.GetMissingResources());
                }
            }
        }
    }

    private void OnInventoryDetailsButton()
    {
        ShipItem item = this.GetSelectedItemFromInventory<ShipItem>();
        // Same read-only rule as the right click: store items open with false, owned items with
        // true.
        if (item != null && item.IsLoaded)
        {
            if (selectedTab == ShopInventoryContainer.Store) GuiUpgradeWindow.ShowWindow(item, false);
            else GuiUpgradeWindow.ShowWindow(item, true);
        }
    }


    // Papper doll handlers
    private void OnPapperDollUpgradeButton(ShipSlot slot)
    {
        // Opens the upgrade window only for a slot holding a loaded system.
        if (slot.System != null && slot.System.IsLoaded)
        {
            GuiUpgradeWindow.ShowWindow(slot);
        }
    }


    // Catalog handlers
    private void OnSelectTypeFilter()
    {
        // A new filter changes the list, so scrolling returns to the top.
        scrollBox.Value = 0;
        inventoryList.ViewFirst = 0;
    }

    // Control panel handlers
    private void OnCloseButton()
    {
        // The close callback runs before the window hides and before the close sound plays.
        if (HandlerClose != null) HandlerClose();

        IsRendered = false;

        GUISound.Instance.OnWindowClose();
    }

    /// <summary>
    /// Leaves fullscreen first, then runs a JavaScript payment call in the host page.
    /// </summary>
    public static void OnGetCubits()
    {
        FacadeFactory.GetInstance().SendMessage(Message.SetFullscreen, false);
        
        ExternalApi.EvalJs("window.createPaymentSession();");
    }

    private void OnUpdateScroll()
    {
        // The scroll value is used directly as the index of the first visible list item.
        inventoryList.ViewFirst = scrollBox.Value;
    }

    public GUIShopConfirmWindow ConfirmWindow { get { return confirmWindow; } }


    // INTERNAL
    private ShipItem GetItemFromStarterKit(float2 pos)
    {
        // Maps a starter kit doll slot to the kit's item list with that doll's scroll offset; slot
        // 2 with ViewFirst 3 gives item 5. Returns null when no kit is selected or no slot is hit.
        StarterKit starterKit = inventoryList.StarterKitSelected(GetInventoryItemList(typeFilter.SelectedFilter));
        if (starterKit != null)
        {
            int slotId = paperDollStarterKit.GetSlotId(pos);
            if (slotId == -1) return null;
            int starterKitViewSlotId = slotId + paperDollStarterKit.ViewFirst;
            return starterKit.Card.Items[starterKitViewSlotId];
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the filtered list and indexes it by slot plus scroll offset; slot 1 with ViewFirst
    /// 10 gives item 11. Out-of-range indexes and items not of type T give null.
    /// </summary>
    private T GetItemFromInventory<T>(float2 pos) where T : ShipItem
    {
        int slotId = inventoryList.GetSlotId(pos);
        if (slotId == -1) return null;
        int itemId = slotId + inventoryList.ViewFirst;

        ItemList inventoryItemList = GetInventoryItemList(typeFilter.SelectedFilter);
        if (inventoryItemList != null && itemId >= 0 && itemId < inventoryItemList.Count) return inventoryItemList[itemId] as T;
        else return null;
    }

    private T GetSelectedItemFromInventory<T>() where T : ShipItem
    {
        // SelectedID is used as the list index as is, without adding ViewFirst, and is
        // bounds-checked against the current filtered list.
        int inventorySlotSelectedId = inventoryList.SelectedID;
        ItemList inventoryItemList = GetInventoryItemList(typeFilter.SelectedFilter);
        if (inventoryItemList != null && inventorySlotSelectedId >= 0 && inventorySlotSelectedId < inventoryItemList.Count) return inventoryItemList[inventorySlotSelectedId] as T;
        else return null;
    }

    private ShipSystem GetItemFromPapperDoll(float2 pos)
    {
        // Null when no slot is hit or the slot is empty.
        ShipSlot slot = GetSlotFromPapperDoll(pos);
        return slot == null ? null : slot.System;
    }

    private ShipSlot GetSlotFromPapperDoll(float2 pos)
    {
        int slotId = paperDoll.GetSlotId(pos);
        // Doll slot ids index the active ship's slot list directly; anything outside the list
        // gives null.
        if ((slotId >= 0) && (slotId < Game.Me.ActiveShip.Slots.Count)) return Game.Me.ActiveShip.Slots[slotId];
        else return null;
    }

    /// <summary>
    /// Narrows the list in order: starter kit filtering, the active ship's tier, then ship key and
    /// role restrictions.
    /// </summary>
    private ItemList FilterEquipable(ItemList itemList)
    {
        ShipCard activeCard = Game.Me.ActiveShip.Card;

        itemList = itemList.FilterStarterKits();
        itemList = itemList.FilterByTier(activeCard.Tier);

        itemList = itemList.FilterSystemsByShipRestrictions(activeCard.ShipObjectKey, activeCard.ShipRoles);

        return itemList;
    }

    /// <summary>
    /// Picks the container for the selected tab and returns null when the ship is not loaded, or
    /// for the Store when there is no shop model. It then applies the type filter and, if checked,
    /// the equipable filter.
    /// </summary>
    private ItemList GetInventoryItemList(Predicate<ShipItem> filter)
    {
        // Predefine list
        ItemList inventoryItemList = null;
        // Get only one selected list
        if (selectedTab == ShopInventoryContainer.Hold && Game.Me.ActiveShip.IsLoaded)
            inventoryItemList = Game.Me.Hold;
        else if (selectedTab == ShopInventoryContainer.Locker && Game.Me.ActiveShip.IsLoaded)
            inventoryItemList = Game.Me.Locker;
        else if (selectedTab == ShopInventoryContainer.Store && shopModel != null && Game.Me.ActiveShip.IsLoaded)
        {
            // Store items from another faction are hidden (Faction.None items show to everyone),
            // and unique systems the player already owns are hidden too.
            inventoryItemList = shopModel.Filter(delegate(ShipItem item)
            {
                // For other faction we need to skip all others faction items
                Faction itemFaction = item.ShopItemCard.Faction;
                if (itemFaction != Faction.None && itemFaction != Game.Me.Faction) 
                    return false;
                // Unique check
                if (item is ShipSystem)
                {
                    ShipSystem ship = item as ShipSystem;
                    return !(ship.Card.Unique && Game.Me.AlreadyHaveThisItem(item));
                }
                return true;
            });
        }

        // A null container is returned before filtering, and every caller checks for it.
        if (inventoryItemList == null) return null; // http://forum.unity3d.com/threads/72949-Null-Object-Reference-when-accessing-Skybox
        // Filter by type for selected list		
        inventoryItemList = inventoryItemList.Filter(filter);

        if (ShowOnlyEquipableItems)
            inventoryItemList = FilterEquipable(inventoryItemList);

        return inventoryItemList;
    }

    /// <summary>
    /// Decides whether a system can go into a slot. A ship paint must belong to the active ship's
    /// card, and a reached per-ship max shows an info box (with max 2 and 2 equipped the move is
    /// refused; 0 means no limit). After that the system must be unbroken, the slot operable, and
    /// tier, slot type and ship restrictions must all match.
    /// </summary>
    private bool CheckSystemForSlot(ShipSystem system, ShipSlot slot, bool applyMaxCount = true)
    {
        if (system != null && slot != null && system.IsLoaded)
        {
            if (system.Card.SlotType == ShipSlotType.ship_paint && slot.Card.SystemType == ShipSlotType.ship_paint && 
                !system.PaintCard.shipCard.Equals(Game.Me.ActiveShip.Card))
            {
                return false;
            }
            byte maxCount = system.Card.MaxCountPerShip;
            if (applyMaxCount && (maxCount > 0) && (Game.Me.GetEquippedCount(system) >= maxCount))
            {
                string text = BsgoLocalization.Get("%$bgo.shop.max_count_reached%", maxCount);
                new InfoBox(text).Show();
                return false;
            }
            else if (!system.IsBroken && !slot.Inoperable && (system.Card.Tier == Game.Me.ActiveShip.Card.Tier) &&
                system.Card.SlotType == slot.Card.SystemType && system.MeetsShipRestrictions(slot.Ship.Card.ShipObjectKey, slot.Ship.Card.ShipRoles)) 
                return true;
        }
        return false;
    }

    private bool IsFilledHold(ShipItem item)
    {
        // Starter kits are judged by their total new items, not one slot.
        if (item is StarterKit) return !EnoughHoldForStarterKit(item as StarterKit);

        // At 70 or more items the hold counts as full, unless a countable item with the same card
        // GUID is already there to stack onto.
        if (Game.Me.Hold.Count >= 70)
        {
            foreach (ShipItem citem in Game.Me.Hold)
            {
                if (citem is ItemCountable && citem.CardGUID == item.CardGUID) return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts kit items that need a new hold entry, skipping countable items already present. With
    /// a 5-item kit, 2 of them stackable, there are 3 new items; a hold of 68 gives 71, which is
    /// over 70.
    /// </summary>
    private bool EnoughHoldForStarterKit(StarterKit starterKit)
    {
        List<ShipItem> starterItems = starterKit.Card.Items;
        int newItems = starterItems.Count;
        for (int i = 0; i < starterItems.Count; ++i)
        {
            if (Game.Me.Hold.GetByGUID(starterItems[i].CardGUID) != null && starterItems[i] is ItemCountable) --newItems;
        }

        return Game.Me.Hold.Count + newItems <= 70;
    }

    /// <summary>
    /// Refuses unique systems the player already owns and sends the buy-once message; otherwise the
    /// result depends only on whether the player can pay.
    /// </summary>
    private bool CanBuyThisItem(ShipItem item)
    {
        // Check unique items. You can't store the same unique item in the hold or locker at the same time.
        if (item is ShipSystem && (item as ShipSystem).Card.Unique && Game.Me.AlreadyHaveThisItem(item))
        {
            FacadeFactory.GetInstance().SendMessage(Message.ShopCanOnlyBuyOnce);
            return false;
        }

        return Game.Me.Hold.HaveMoneyBuy(item);
    }
}
