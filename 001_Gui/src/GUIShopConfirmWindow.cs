/*
 * Shows a confirmation panel for shop and fitting actions on a ship item (buying, selling,
 * installing, uninstalling and moving), with a stat and ability comparison, a price line and, for
 * countable items, a quantity editor. One of the public Show methods sets the title, the button
 * labels and the handlers, then calls the protected Show. That method stores the ConfirmAction,
 * computes the purchase step from the item's price list, and turns the cost and arrow widgets on
 * or off. Every Update rebuilds the comparison text from the item and the system in ToSlot,
 * recomputes prices from the quantity, clamps the quantity again and re-lays out the labels. The
 * quantity exists only as text in countTextBox: Count parses and clamps it, and the arrow handlers
 * step it by purchaseUnit through ClampPurchase.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets are built once from a layout resource and are then only shown, hidden, retexted and
/// moved; the three buttons are reused by every Show variant with new labels and handlers.
/// </summary>
public class GUIShopConfirmWindow : GUIPanel
{
    /// <summary>
    /// Horizontal gap between adjacent buttons, used by Show2Buttons and Show3Buttons.
    /// </summary>
    private const float BUTTON_SPACE = 4f;
    /// <summary>
    /// Vertical gap used in Update when stacking the stats and abilities labels under one another.
    /// </summary>
    private const float LABEL_SPACE = 2f;

    private GUILabelNew titleLabel;
    private GUILabelNew itemNameLabel;

    private GUILabelNew titleStatsLabel;
    private GUILabelNew statsLabel;

    private GUILabelNew titleAbilLabel;
    private GUILabelNew abilLabel;

    private GUIButtonNew button1;
    private GUIButtonNew button2;
    private GUIButtonNew button3;
    /// <summary>
    /// Price icon and text drawn inside button1 itself; TweakOKButton shows them only when the
    /// price should sit on the confirm button.
    /// </summary>
    private GUIImageNew sellPriceImage;
    private GUILabelNew sellPriceLabel;


    private GUIButtonNew arrowLeftButton;
    private GUIButtonNew arrowRightButton;
    private GUIButtonNew dbArrowLeftButton;
    private GUIButtonNew dbArrowRightButton;

    /// <summary>
    /// Holds the chosen quantity as text and is the only place the count is stored, so Count both
    /// reads and rewrites it.
    /// </summary>
    private GUITextBox countTextBox;
    private GUIImageNew editBackgroundImage;

    private GUIImageNew costImage1;
    private GUILabelNew costLabel1;
    private GUIImageNew costImage2;
    private GUILabelNew costLabel2;

    /// <summary>
    /// Item being confirmed; Show stores it only after the price step is computed, and Hide clears
    /// it, so Update treats null as not loaded.
    /// </summary>
    private ShipItem item;
    /// <summary>
    /// Slot whose current system is compared with the item; null for actions that pass no slot, and
    /// then the comparison shows only the item.
    /// </summary>
    private ShipSlot toSlot;

    /// <summary>
    /// Gate for the whole price block in Update; ShowCost sets it and HideCost clears it, so move
    /// and uninstall windows skip the price work.
    /// </summary>
    private bool isCostRendered = true;

    /// <summary>
    /// Chooses which price list is read, whether the buy discount and the affordability clamp
    /// apply, and on which side of the stat comparison the item goes.
    /// </summary>
    protected ConfirmAction action = ConfirmAction.Move;
    /// <summary>
    /// Quantity step and lower bound for countable items, derived by GetPurchaseUnit when the
    /// window is shown.
    /// </summary>
    protected int purchaseUnit = 1;

    public GUIShopConfirmWindow(SmartRect parent)
        : base(parent)
    {
        // All widget positions and sizes come from this layout; each lookup below casts the named
        // entry to the expected kind and builds a widget under root.
        BsgoEditor.GUIEditor.JWindowDescription description = BsgoEditor.GUIEditor.Loaders.LoadResource(@"GUI/EquipBuyPanel/gui_confirm_layout");

        // Backgound panel
        GUIImageNew backgroundImageNew = (description["background_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        // The panel takes the background image's size, so the window covers exactly the
        // background.
        root.Width = backgroundImageNew.Rect.width;
        root.Height = backgroundImageNew.Rect.height;
        AddPanel(backgroundImageNew);

        // The same button entry is instantiated three times; each copy is pushed 15 units down,
        // and Show2Buttons or Show3Buttons later sets its horizontal position.
        button1 = (description["ok_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        button1.PositionY += 15f;
        AddPanel(button1);

        sellPriceImage = (description["tylium_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        // These two are children of button1, so their positions are relative to the button; a Y of
        // 8 puts them under the button text, which TweakOKButton raises by 8 when they are shown.
        button1.AddPanel(sellPriceImage);
        sellPriceLabel = (description["tylium_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        button1.AddPanel(sellPriceLabel);
        sellPriceImage.PositionY = 8;
        sellPriceLabel.PositionY = 8;

        button2 = (description["ok_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        button2.PositionY += 15f;
        AddPanel(button2);

        button3 = (description["ok_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        button3.PositionY += 15f;
        AddPanel(button3);

        // Field for put text
        titleLabel = (description["title_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        // Placeholder until a Show call sets the real title.
        titleLabel.Text = "???";
        AddPanel(titleLabel);

        // Name of item in fat letters
        itemNameLabel = (description["item_name_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(itemNameLabel);

        // Some labels for description
        titleStatsLabel = (description["title_stats_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(titleStatsLabel);
        statsLabel = (description["stats_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(statsLabel);

        titleAbilLabel = (description["title_abil_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(titleAbilLabel);
        abilLabel = (description["abil_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(abilLabel);

        // Some arrow buttons for selecting amount
        arrowLeftButton = (description["arrow_left_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        AddPanel(arrowLeftButton);
        arrowRightButton = (description["arrow_right_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        AddPanel(arrowRightButton);
        dbArrowLeftButton = (description["dbarrow_left_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        AddPanel(dbArrowLeftButton);
        dbArrowRightButton = (description["dbarrow_right_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
        AddPanel(dbArrowRightButton);

        // Text area for selecting amount
        editBackgroundImage = (description["edit_background_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        AddPanel(editBackgroundImage);

        // The count box is built in code rather than from the layout; it is 10 units narrower than
        // its background and is placed at the layout's pivot.
        countTextBox = new GUITextBox(
            root,
            string.Empty,
            Gui.Options.FontBGM_BT,
            Color.white,
            null
        );
        countTextBox.FontSize = 12;
        // Only digits can be typed, but Count still turns text that fails to parse into 0.
        countTextBox.DigitsOnly = true;
        countTextBox.SmartRect.Width = editBackgroundImage.Rect.width - 10;
        countTextBox.SmartRect.Height = editBackgroundImage.Rect.height;
        countTextBox.Position = (description["edit_pivot"] as BsgoEditor.GUIEditor.JPivot).position;
        AddPanel(countTextBox);

        // Pricing fields
        costImage1 = (description["cubits_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        AddPanel(costImage1);
        costLabel1 = (description["cubits_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(costLabel1);

        // The second price slot uses the same layout entries as the button price, so both start in
        // the same place until Update moves them.
        costImage2 = (description["tylium_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        AddPanel(costImage2);
        costLabel2 = (description["tylium_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        AddPanel(costLabel2);
    }

    public ShipItem Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
        }
    }

    /// <summary>
    /// Update compares the item with this slot's System, so setting it changes which system is
    /// shown as replaced.
    /// </summary>
    public ShipSlot ToSlot
    {
        get
        {
            return toSlot;
        }
        set
        {
            toSlot = value;
        }
    }

    /// <summary>
    /// Reading Count also normalizes the text box. For countable items it parses the text, clamps
    /// it to 0..MaxCount and writes the clamped value back: text 120 with MaxCount 50 returns 50,
    /// and the box then shows 50, while unparsable text becomes 0. Non-countable items always count
    /// as 1.
    /// </summary>
    public int Count
    {
        get
        {
            if (item is ItemCountable)
            {
                int value = 0;

                if (int.TryParse(countTextBox.Text, out value))
                {
                    value = Mathf.Clamp(value, 0, MaxCount);
                    countTextBox.Text = value.ToString();
                    return value;
                }
                else
                {
                    countTextBox.Text = "0";
                    return 0;
                }
            }
            else
            {
                return 1;
            }
        }
        // Writes the text without clamping; callers clamp first with ClampPurchase.
        set
        {
            countTextBox.Text = value.ToString();
        }
    }

    /// <summary>
    /// Upper bound for the quantity: a fixed large cap when buying, otherwise the countable item's
    /// own Count, otherwise 1.
    /// </summary>
    protected int MaxCount
    {
        get
        {
            if (action == ConfirmAction.Buy)
            {
                return 99999999;
            }

            if (item is ItemCountable)
            {
                return (int)(item as ItemCountable).Count;
            }

            return 1;
        }
    }

    /// <summary>
    /// Runs every frame while shown, so text, prices and layout follow the current item, slot and
    /// count without separate refresh calls.
    /// </summary>
    public override void Update()
    {
        string statsText = string.Empty;
        string abilsText = string.Empty;

        ShipSystem fromSystem = null;
        if (toSlot != null)
        {
            fromSystem = toSlot.System;
        }

        // For selling or uninstalling, the item is what leaves, so it is passed as the removed
        // item and the slot's system as the added one; for other actions the item is added and the
        // slot's system removed.
        if (action == ConfirmAction.Sell || action == ConfirmAction.Uninstall)
        {
            abilsText = GetTextAbilities(fromSystem, item);
            statsText = GetTextStats(fromSystem, item);
        }
        else
        {
            statsText = GetTextStats(item, fromSystem);
            abilsText = GetTextAbilities(item, fromSystem);
        }

        statsLabel.Text = statsText;
        // Heights are measured from the wrapped text, so the stacking below leaves no gap or
        // overlap for multi-line content.
        statsLabel.SmartRect.Height = TextUtility.CalcTextSize(statsLabel.Text, statsLabel.Font, statsLabel.SmartRect.Width).height;

        abilLabel.Text = abilsText;
        abilLabel.SmartRect.Height = TextUtility.CalcTextSize(abilLabel.Text, abilLabel.Font, abilLabel.SmartRect.Width).height;

        // Order matters: each label is placed below the one positioned just before it, so the
        // abilities block moves down as the stats text grows.
        statsLabel.PlaceBelowOf(titleStatsLabel, LABEL_SPACE);
        titleAbilLabel.PlaceBelowOf(statsLabel, LABEL_SPACE);
        abilLabel.PlaceBelowOf(titleAbilLabel, LABEL_SPACE);

        if (isCostRendered)
        {
            // Prices need the loaded shop card; until then the price widgets keep their previous
            // state.
            if (item != null && item.IsLoaded)
            {
                // Hide all price labels
                costLabel1.IsRendered = false;
                costImage1.IsRendered = false;
                costLabel2.IsRendered = false;
                costImage2.IsRendered = false;


                // And then render only needed
                int priceIndex = 0;
                // Sell confirmations read the sell price list and all others the buy list. The
                // first entry fills slot 1 and the button price, and every later entry writes into
                // slot 2, so with more than two entries the last one is shown.
                foreach (KeyValuePair<ShipConsumableCard, float> pair in (action == ConfirmAction.Sell) ? item.ShopItemCard.SellPrice.items : item.ShopItemCard.BuyPrice.items)
                {
                    // The total is unit price times count, times quality for ship systems: a unit
                    // price of 2.5, a count of 4 and a non-system item give 10, shown as 10.0.
                    // Count is read again for each entry, which also normalizes the text box.
                    float pairValue = pair.Value * this.Count * (item is ShipSystem ? (item as ShipSystem).Quality : 1f);
                    if (action == ConfirmAction.Buy)
                    {
                        // Only buys get the shop discount, applied to the total after the count is
                        // multiplied in.
                        Shop.ApplyDiscount(out pairValue, item.CardGUID, pairValue);
                    }

                    if (priceIndex == 0)
                    {
                        costImage1.Texture = ResourceLoader.Load<Texture2D>(pair.Key.GUICard.GUIIcon);
                        // The button price always mirrors the first price entry, including its
                        // discount when buying.
                        sellPriceImage.Texture = ResourceLoader.Load<Texture2D>(pair.Key.GUICard.GUIIcon);
                        costImage1.TakeTextureSize();
                        costLabel1.Text = pairValue.ToString("#0.0");
                        costLabel1.IsRendered = true;
                        costImage1.IsRendered = true;
                        sellPriceLabel.Text = pairValue.ToString("#0.0");
                    }
                    else
                    {
                        costImage2.Texture = ResourceLoader.Load<Texture2D>(pair.Key.GUICard.GUIIcon);
                        costImage2.TakeTextureSize();
                        costLabel2.Text = pairValue.ToString("#0.0");
                        costLabel2.IsRendered = true;
                        costImage2.IsRendered = true;
                    }

                    priceIndex++;
                }

                // Recalc toLeft corner for both labels
                costLabel1.MakeCenteredRect();
                costLabel2.MakeCenteredRect();

                // Calculating where to put left label
                float costTotalWidth = costImage1.Rect.width + 3f + costLabel1.Rect.width + 5f + costImage2.Rect.width + 3 + costLabel2.Rect.width;
                costImage1.Position = new float2(-costTotalWidth / 2f + costImage1.Rect.width / 2, costImage1.Position.y);

                // With one currency the second group is hidden but its width still counts, so the
                // single group is shifted 30 units right.
                if (!costImage2.IsRendered)
                {
                    costImage1.Position = new float2(costImage1.Position.x + 30f, costImage1.Position.y);
                }

                // Positioning labels and prices
                costLabel1.PlaceRightOf(costImage1, 3f);
                costImage2.PlaceRightOf(costLabel1, 5f);
                costLabel2.PlaceRightOf(costImage2, 2f);

                sellPriceImage.MakeCenteredRect();
                sellPriceLabel.MakeCenteredRect();
                // Same centring for the price inside button1: icon width plus 3 units plus label
                // width, centred on the button.
                float sellPriceTotalWidth = sellPriceImage.Rect.width + 3f + sellPriceLabel.Rect.width;
                sellPriceImage.PositionX = -sellPriceTotalWidth / 2f + sellPriceImage.Rect.width / 2;
                sellPriceLabel.PlaceRightOf(sellPriceImage, 3f);
            }
        }

        // Recalc and clamp final count
        Count = ClampPurchase(Count);

        // Trailing '?' if not loaded
        if (item != null && item.IsLoaded)
        {
            itemNameLabel.Text = item.ItemGUICard.Name;
        }
        else
        {
            itemNameLabel.Text = "???";
        }

        // Height follows the wrapped name, so a long name takes more lines.
        itemNameLabel.SmartRect.Height = TextUtility.CalcTextSize(itemNameLabel.Text, itemNameLabel.Font, itemNameLabel.SmartRect.Width).height;

        // Child positions changed above, so absolute coordinates are recomputed before the base
        // update uses them.
        RecalculateAbsCoords();
        base.Update();
    }

    /// <summary>
    /// A click inside the count box gives it keyboard focus; any other click gives focus back to
    /// the window, so the box stops taking typed digits.
    /// </summary>
    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        countTextBox.IsFocused = countTextBox.Contains(mousePosition);

        if (countTextBox.IsFocused)
        {
            Game.InputDispatcher.Focused = countTextBox;
        }
        else
        {
            Game.InputDispatcher.Focused = this;
        }

        base.OnMouseDown(mousePosition, mouseKey);

        // Returns IsRendered instead of the base result, so it reports true for every mouse-down
        // while the window is shown, including clicks outside its area.
        return IsRendered;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return base.OnMouseUp(mousePosition, mouseKey);
    }

    #region Public methods

    /// <summary>
    /// Buy with two buttons: button1 runs buyHandler and button2 hides the window. No price is
    /// drawn on the button; the cost line shows it instead.
    /// </summary>
    public void ShowBuy(ShipItem item, Gui.AnonymousDelegate buyHandler)
    {
        Show("%$bgo.shop.buying%", item, null, ConfirmAction.Buy);
        Show2Buttons();

        TweakOKButton(false);

        // Bind block and package of items

        button1.TextLabel.Text = "%$bgo.shop.buy%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = buyHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    /// <summary>
    /// The price is drawn inside the salvage button only when the buy price does not use merits.
    /// </summary>
    public void ShowSell(ShipItem item, Gui.AnonymousDelegate sellHandler)
    {
        Show("%$bgo.shop.selling%", item, null, ConfirmAction.Sell);
        Show2Buttons();

        TweakOKButton(!item.ShopItemCard.BuyPrice.UsesMerits);

        button1.TextLabel.Text = "%$bgo.shop.salvage_c%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = sellHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    /// <summary>
    /// Three buttons (buy-and-install, plain buy and cancel). No slot is passed, so the comparison
    /// shows only the item's effects.
    /// </summary>
    public void ShowBuyHoldInstall(ShipItem item, Gui.AnonymousDelegate buyInstallHandler, Gui.AnonymousDelegate buyHandler)
    {
        Show("%$bgo.shop.buying%", item, null, ConfirmAction.Buy);
        Show3Buttons();

        TweakOKButton(false);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.shop.buy_and_install%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = buyInstallHandler;

        button2.TextLabel.Text = "%$bgo.shop.buy%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = buyHandler;

        button3.TextLabel.Text = "%$bgo.common.cancel%";
        button3.TextLabel.MakeCenteredRect();
        button3.Handler = Hide;
    }

    /// <summary>
    /// Move action: no price line, and the comparison treats the slot's current system as the
    /// removed one.
    /// </summary>
    public void ShowInstall(ShipItem item, ShipSlot slot, Gui.AnonymousDelegate installHandler)
    {
        Show("%$bgo.shop.effect_of_instalation%", item, slot, ConfirmAction.Move);
        Show2Buttons();

        TweakOKButton(false);

        button1.TextLabel.Text = "%$bgo.shop.install%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = installHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    /// <summary>
    /// No slot is passed and the action is Uninstall, so Update lists only the item's effects, and
    /// lists them as removals.
    /// </summary>
    public void ShowUninstall(ShipItem item, Gui.AnonymousDelegate installHandler)
    {
        Show("%$bgo.shop.effect_of_uninstalation%", item, null, ConfirmAction.Uninstall);
        Show2Buttons();

        TweakOKButton(false);

        button1.TextLabel.Text = "%$bgo.shop.uninstall%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = installHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    /// <summary>
    /// Same buttons as ShowBuyHoldInstall, but with the target slot, so the comparison also
    /// subtracts the slot's current system.
    /// </summary>
    public void ShowBuyInstall(ShipItem item, ShipSlot slot, Gui.AnonymousDelegate buyInstallHandler, Gui.AnonymousDelegate buyHandler)
    {
        Show("%$bgo.shop.buy_item%", item, slot, ConfirmAction.Buy);
        Show3Buttons();

        TweakOKButton(false);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.shop.buy_and_install%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = buyInstallHandler;

        button2.TextLabel.Text = "%$bgo.shop.buy%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = buyHandler;

        button3.TextLabel.Text = "%$bgo.common.cancel%";
        button3.TextLabel.MakeCenteredRect();
        button3.Handler = Hide;
    }

    /// <summary>
    /// Always puts the price inside the button, unlike ShowSell, which checks the buy price's merit
    /// flag.
    /// </summary>
    public void ShowSellUninstall(ShipItem item, Gui.AnonymousDelegate sellHandler)
    {
        Show("%$bgo.shop.sell_item%", item, null, ConfirmAction.Sell);
        Show2Buttons();

        TweakOKButton(true);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.shop.salvage_and_uninstall%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = sellHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    public void ShowSlotToSlot(ShipItem item, ShipSlot slot, Gui.AnonymousDelegate okHandler)
    {
        Show("%$bgo.shop.move_system%", item, slot, ConfirmAction.Move);
        Show2Buttons();

        TweakOKButton(false);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.common.ok%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = okHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    /// <summary>
    /// Move action with no slot: prices are hidden, and GetPurchaseUnit reads the sell list for the
    /// step.
    /// </summary>
    public void ShowMoveToLocker(ShipItem item, Gui.AnonymousDelegate moveHandler)
    {
        Show("%$bgo.shop.move_to_locker%", item, null, ConfirmAction.Move);
        Show2Buttons();

        TweakOKButton(false);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.shop.move_and_locker%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = moveHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }

    public void ShowMoveToHold(ShipItem item, Gui.AnonymousDelegate moveHandler)
    {
        Show("%$bgo.shop.move_to_hold%", item, null, ConfirmAction.Move);
        Show2Buttons();

        TweakOKButton(false);

        // Bind block and package of items
        button1.TextLabel.Text = "%$bgo.shop.move_and_hold%";
        button1.TextLabel.MakeCenteredRect();
        button1.Handler = moveHandler;

        button2.TextLabel.Text = "%$bgo.common.cancel%";
        button2.TextLabel.MakeCenteredRect();
        button2.Handler = Hide;
    }
    #endregion

    /// <summary>
    /// Raises button1's text by 8 units when the price is drawn inside the button, and puts it back
    /// at 0 otherwise.
    /// </summary>
    private void TweakOKButton(bool isSellAction)
    {
        button1.TextLabel.PositionY = isSellAction ? -8 : 0;
        sellPriceImage.IsRendered = isSellAction;
        sellPriceLabel.IsRendered = isSellAction;
    }

    #region Protected methods

    /// <summary>
    /// Clears keyboard focus, stops updates and drawing, drops the item and slot, and nulls every
    /// button and arrow handler, so a hidden window keeps no handler from an earlier Show.
    /// </summary>
    public override void Hide()
    {
        Game.InputDispatcher.Focused = null;
        IsUpdated = false;
        IsRendered = false;

        item = null;
        toSlot = null;

        HideArrows();
        HideCost();
        HideButtons();
    }

    /// <summary>
    /// GetPurchaseUnit reads the item parameter rather than the field, because the field still
    /// holds the previous item, or null, until the end of this method.
    /// </summary>
    protected void Show(string title, ShipItem item, ShipSlot slot, ConfirmAction action)
    {
        Game.InputDispatcher.Focused = this;
        IsUpdated = true;
        IsRendered = true;

        titleLabel.Text = title;

        this.action = action;
        // For buy and sell the count starts at one purchase step and the cost line is enabled; for
        // move and uninstall the step is still written to the box, but prices are hidden.
        if (action == ConfirmAction.Sell || action == ConfirmAction.Buy)
        {
            purchaseUnit = GetPurchaseUnit(item, action);
            Count = purchaseUnit;
            ShowCost();
        }
        else
        {
            purchaseUnit = GetPurchaseUnit(item, action);
            countTextBox.Text = purchaseUnit.ToString();
            HideCost();
        }


        this.item = item;
        this.toSlot = slot;

        // The quantity editor appears only for countable items; for other items Count is fixed at
        // 1.
        if (item is ItemCountable)
        {
            ShowArrows();
        }
        else
        {
            HideArrows();
        }
    }

    /// <summary>
    /// Showing the editor also binds the arrow handlers, which HideArrows removes again.
    /// </summary>
    protected void ShowArrows()
    {
        countTextBox.IsRendered = true;
        editBackgroundImage.IsRendered = true;
        arrowLeftButton.IsRendered = true;
        arrowLeftButton.Handler = OnArrowLeft;
        arrowRightButton.IsRendered = true;
        arrowRightButton.Handler = OnArrowRight;
        dbArrowLeftButton.IsRendered = true;
        dbArrowLeftButton.Handler = OnDbArrowLeft;
        dbArrowRightButton.IsRendered = true;
        dbArrowRightButton.Handler = OnDbArrowRight;
    }

    protected void HideArrows()
    {
        countTextBox.IsRendered = false;
        editBackgroundImage.IsRendered = false;
        arrowLeftButton.IsRendered = false;
        arrowLeftButton.Handler = null;
        arrowRightButton.IsRendered = false;
        arrowRightButton.Handler = null;
        dbArrowLeftButton.IsRendered = false;
        dbArrowLeftButton.Handler = null;
        dbArrowRightButton.IsRendered = false;
        dbArrowRightButton.Handler = null;
    }

    /// <summary>
    /// Enables all four widgets; once the item is loaded, Update hides whichever ones are unused.
    /// </summary>
    protected void ShowCost()
    {
        isCostRendered = true;
        costImage1.IsRendered = true;
        costLabel1.IsRendered = true;
        costImage2.IsRendered = true;
        costLabel2.IsRendered = true;
    }

    protected void HideCost()
    {
        isCostRendered = false;
        costImage1.IsRendered = false;
        costLabel1.IsRendered = false;
        costImage2.IsRendered = false;
        costLabel2.IsRendered = false;
    }

    /// <summary>
    /// Centres two buttons on x 0 with BUTTON_SPACE between them; with a width of 100, button1 sits
    /// at -52 and button2 at 52. Button3 is hidden, but its handler is left as it is.
    /// </summary>
    protected void Show2Buttons()
    {
        button1.IsRendered = true;
        button1.Position = new float2(-button1.SmartRect.Width / 2 - BUTTON_SPACE / 2, button1.Position.y);
        button2.IsRendered = true;
        button2.Position = new float2(button2.SmartRect.Width / 2 + BUTTON_SPACE / 2, button2.Position.y);
        button3.IsRendered = false;
        RecalculateAbsCoords();
    }

    /// <summary>
    /// Button2 is centred, and button1 and button3 sit one width plus BUTTON_SPACE to either side;
    /// with a width of 100 the x positions are -104, 0 and 104. Button1's width is used for all
    /// three.
    /// </summary>
    protected void Show3Buttons()
    {
        float buttWidth = button1.SmartRect.Width;
        button1.IsRendered = true;
        button1.Position = new float2(-buttWidth / 2 - BUTTON_SPACE - buttWidth / 2, button1.Position.y);
        button2.IsRendered = true;
        button2.Position = new float2(0, button2.Position.y);
        button3.IsRendered = true;
        button3.Position = new float2(buttWidth / 2 + BUTTON_SPACE + buttWidth / 2, button3.Position.y);
        RecalculateAbsCoords();
    }

    protected void HideButtons()
    {
        button1.IsRendered = false;
        button1.Handler = null;
        button2.IsRendered = false;
        button2.Handler = null;
        button3.IsRendered = false;
        button3.Handler = null;
    }

    /// <summary>
    /// Steps down by one purchase unit; ClampPurchase keeps the result at least purchaseUnit, so
    /// the left arrow stops at one step.
    /// </summary>
    protected void OnArrowLeft()
    {
        Count = ClampPurchase(Count - purchaseUnit);
    }

    protected void OnArrowRight()
    {
        Count = ClampPurchase(Count + purchaseUnit);
    }

    /// <summary>
    /// Larger step of 100 units, or 500 while either Shift key is held; with purchaseUnit 4 and
    /// Shift held, that is 2000 items.
    /// </summary>
    protected void OnDbArrowLeft()
    {
        int multiplier = 100;
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            multiplier = 500;
        }

        Count = ClampPurchase(Count - multiplier * purchaseUnit);
    }

    protected void OnDbArrowRight()
    {
        int multiplier = 100;
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            multiplier = 500;
        }
        Count = ClampPurchase(Count + multiplier * purchaseUnit);
    }

    /// <summary>
    /// For countable items: when buying more than the hangar can pay for, returns the most that can
    /// be bought, limited to 0..MaxCount; otherwise limits the desired total to
    /// purchaseUnit..MaxCount. For example, with a unit of 4, an affordable desired total of 2
    /// becomes 4. Non-countable items pass through unchanged.
    /// </summary>
    protected int ClampPurchase(int desiredTotal)
    {
        ShipItem item = this.item;
        if (item != null && item is ItemCountable)
        {
            if (action == ConfirmAction.Buy && !item.ShopItemCard.BuyPrice.IsEnoughInHangar(item.ShopItemCard, desiredTotal))
            {
                int maximumPossibleToBuy = item.ShopItemCard.BuyPrice.GetMaxCountWeCanBuy(item.ShopItemCard);
                return Mathf.Clamp(maximumPossibleToBuy, 0, MaxCount);
            }
            else
            {
                return Mathf.Clamp(desiredTotal, purchaseUnit, MaxCount);
            }
        }
        else
        {
            return desiredTotal;
        }

    }

    /// <summary>
    /// Finds the smallest positive price below 1 in the relevant list and returns its rounded
    /// reciprocal: prices 0.25 and 2 give a step of 4. If no price is below 1, the step is 1. Sell
    /// and move read the sell list; buy and uninstall read the buy list.
    /// </summary>
    protected int GetPurchaseUnit(ShipItem item, ConfirmAction action)
    {
        float purchaseUnit = 1;
        foreach (KeyValuePair<ShipConsumableCard, float> pair in (action == ConfirmAction.Sell || action == ConfirmAction.Move) ? item.ShopItemCard.SellPrice.items : item.ShopItemCard.BuyPrice.items)
        {
            if ((pair.Value > 0) && (pair.Value < purchaseUnit))
            {
                purchaseUnit = pair.Value;
            }
        }
        return (purchaseUnit < 1) ? (int)System.Math.Round((1 / purchaseUnit)) : 1;
    }

    /// <summary>
    /// Builds the stat comparison. Additive stats of the added system are summed, and those of the
    /// removed system subtracted, in addStatsValue; multiplicative stats are combined as a ratio in
    /// remStatsValue. Each line is then formatted, the text uppercased and the trailing newline
    /// trimmed.
    /// </summary>
    protected string GetTextStats(ShipItem addItem, ShipItem remItem)
    {
        Dictionary<string, float> addStatsValue = new Dictionary<string, float>();
        Dictionary<string, float> remStatsValue = new Dictionary<string, float>();

        ShipSystem addSystem = addItem as ShipSystem;
        if (addSystem != null && addSystem.IsLoaded)
        {
            if (addSystem.Card.StaticBuffs != null)
            {
                // Durability is listed only when the card has static buffs.
                addStatsValue["%$bgo.stats.durability%"] = addSystem.Card.Durability;

                foreach (ObjectStat tempOb in addSystem.Card.StaticBuffs.PropList)
                {
                    float value = addSystem.Card.StaticBuffs.GetObfuscatedFloat(tempOb);
                    // Zero buffs are skipped so they do not produce 0.00 lines.
                    if (value == 0) continue;

                    // These keys are raw localization tags, matching the keys used for the
                    // removed system's static buffs below, so the same stat is subtracted.
                    addStatsValue.Add("%$bgo.statsdescription." + SystemsStatsGenerator.GetLocalizationTag(tempOb) + ".name%", value);
                }

                // Weapon stats are assigned rather than summed, so with several loaded ability
                // cards the last card's values remain.
                if (addSystem.Card.SlotType == ShipSlotType.weapon && addSystem.Card.AbilityCards != null)
                {
                    foreach (ShipAbilityCard card in addSystem.Card.AbilityCards)
                    {
                        if (card != null && card.IsLoaded)
                        {
                            addStatsValue["%$bgo.stats.dps%"] = card.ItemBuffAdd.DPS;
                            addStatsValue["%$bgo.stats.range%"] = card.ItemBuffAdd.MaxRange;

                            if (card.ActionType == AbilityActionType.FireCannon)
                            {
                                addStatsValue["%$bgo.stats.accuracy%"] = card.ItemBuffAdd.Accuracy;
                                addStatsValue["%$bgo.stats.optimal_range%"] = card.ItemBuffAdd.OptimalRange;
                            }

                        }
                    }
                }
            }

            if (addSystem.Card.MultiplyBuffs != null)
            {
                foreach (ObjectStat tempOb in addSystem.Card.MultiplyBuffs.PropList)
                {
                    float value = addSystem.Card.MultiplyBuffs.GetObfuscatedFloat(tempOb);
                    if (value == 0) continue;

                    // Multiplicative names are passed through the localization here, unlike the
                    // raw additive keys, and the removed system's factors are matched by this
                    // localized text.
                    string nameRus = Gui.BsgoLocalization.Get("%$bgo.statsdescription." + SystemsStatsGenerator.GetLocalizationTag(tempOb) + ".name%");
                    remStatsValue.Add(nameRus, value);
                }
            }
        }

        ShipSystem remSystem = remItem as ShipSystem;
        if (remSystem != null && remSystem.IsLoaded)
        {
            if (remSystem.Card.MultiplyBuffs != null)
            {
                foreach (ObjectStat tempOb in remSystem.Card.MultiplyBuffs.PropList)
                {
                    string nameRus = Gui.BsgoLocalization.Get("%$bgo.statsdescription." + SystemsStatsGenerator.GetLocalizationTag(tempOb) + ".name%");

                    float value = remSystem.Card.MultiplyBuffs.GetObfuscatedFloat(tempOb);
                    if (value == 0) continue;

                    // A factor present on both systems becomes their ratio: 1.2 added and 1.5
                    // removed leaves 0.80. A factor only on the removed system appears as its
                    // reciprocal.
                    if (remStatsValue.ContainsKey(nameRus))
                    {
                        remStatsValue[nameRus] /= value;
                    }
                    else
                    {
                        remStatsValue.Add(nameRus, 1f / value);
                    }
                }
            }

            if (remSystem.Card.StaticBuffs != null)
            {
                foreach (ObjectStat tempOb in remSystem.Card.StaticBuffs.PropList)
                {
                    string nameRus = "%$bgo.statsdescription." + SystemsStatsGenerator.GetLocalizationTag(tempOb) + ".name%";

                    float value = remSystem.Card.StaticBuffs.GetObfuscatedFloat(tempOb);
                    if (value == 0) continue;

                    // Subtracts the removed system's static buff under the same key, so a stat on
                    // both systems shows the net change, and a stat only on the removed system
                    // shows as negative.
                    if (addStatsValue.ContainsKey(nameRus))
                    {
                        addStatsValue[nameRus] -= value;
                    }
                    else
                    {
                        addStatsValue.Add(nameRus, -value);
                    }
                }

                if (remSystem.Card.SlotType == ShipSlotType.weapon && remSystem.Card.AbilityCards != null)
                {
                    foreach (ShipAbilityCard card in remSystem.Card.AbilityCards)
                    {
                        // Unlike the added side, each loaded card of the removed weapon is
                        // subtracted, so the values accumulate across cards.
                        if (card != null && card.IsLoaded)
                        {
                            if (addStatsValue.ContainsKey("%$bgo.stats.dps%"))
                            {
                                addStatsValue["%$bgo.stats.dps%"] -= card.ItemBuffAdd.DPS;
                            }
                            else
                            {
                                addStatsValue["%$bgo.stats.dps%"] = -card.ItemBuffAdd.DPS;
                            }

                            if (addStatsValue.ContainsKey("%$bgo.stats.range%"))
                            {
                                addStatsValue["%$bgo.stats.range%"] -= card.ItemBuffAdd.MaxRange;
                            }
                            else
                            {
                                addStatsValue["%$bgo.stats.range%"] = -card.ItemBuffAdd.MaxRange;
                            }

                            if (card.ActionType == AbilityActionType.FireCannon)
                            {
                                if (addStatsValue.ContainsKey("%$bgo.stats.accuracy%"))
                                {
                                    addStatsValue["%$bgo.stats.accuracy%"] -= card.ItemBuffAdd.Accuracy;
                                }
                                else
                                {
                                    addStatsValue["%$bgo.stats.accuracy%"] = -card.ItemBuffAdd.Accuracy;
                                }

                                if (addStatsValue.ContainsKey("%$bgo.stats.optimal_range%"))
                                {
                                    addStatsValue["%$bgo.stats.optimal_range%"] -= card.ItemBuffAdd.OptimalRange;
                                }
                                else
                                {
                                    addStatsValue["%$bgo.stats.optimal_range%"] = -card.ItemBuffAdd.OptimalRange;
                                }
                            }
                        }
                    }
                }
            }
        }

        string result = string.Empty;

        // Multiplicative lines come first, as "x 0.80 NAME"; then come additive lines with an
        // explicit sign and the absolute value, so -3 becomes "- 3.00".
        foreach (KeyValuePair<string, float> statAttach in remStatsValue)
        {
            result += "x " + statAttach.Value.ToString("#0.00") + " " + statAttach.Key + "\n";
        }

        foreach (KeyValuePair<string, float> statAttach in addStatsValue)
        {
            string plusMinus = "- ";
            // Zero counts as a gain and prints with a plus sign.
            if (statAttach.Value >= 0)
            {
                plusMinus = "+ ";
            }

            result += plusMinus + Mathf.Abs(statAttach.Value).ToString("#0.00") + " " + statAttach.Key + "\n";
        }

        return result.ToUpper().TrimEnd();
    }

    /// <summary>
    /// Lists each ability of the added system with a plus and each ability of the removed system
    /// with a minus, writing ??? for cards not yet loaded.
    /// </summary>
    protected string GetTextAbilities(ShipItem addItem, ShipItem remItem)
    {
        string result = string.Empty;

        ShipSystem addSystem = addItem as ShipSystem;
        if (addSystem != null && addSystem.IsLoaded && addSystem.Card.AbilityCards != null)
        {
            foreach (ShipAbilityCard card in addSystem.Card.AbilityCards)
            {
                if (card != null && card.IsLoaded)
                {
                    result += "+ " + card.GUICard.Name + " " + card.Level + "\n";
                }
                else
                {
                    result += "???\n";
                }
            }
        }

        ShipSystem remSystem = remItem as ShipSystem;
        if (remSystem != null && remSystem.IsLoaded && remSystem.Card.AbilityCards != null)
        {
            foreach (ShipAbilityCard card in remSystem.Card.AbilityCards)
            {
                if (card != null && card.IsLoaded)
                {
                    result += "- " + card.GUICard.Name + " " + card.Level + "\n";
                }
                else
                {
                    result += "???\n";
                }

            }
        }

        // For a starter kit the list is replaced entirely by one message key, discarding the lines
        // built above.
        if (addItem is StarterKit)
        {
            result = "%$bgo.shop.install_will_return_existing_system_to_locker%";
        }

        return result.ToUpper().TrimEnd();
    }

    /// <summary>
    /// Sell and Buy turn on the price line and the quantity step logic, while Move and Uninstall
    /// hide prices; Sell and Uninstall also swap the comparison so the item is the removed side.
    /// </summary>
    protected enum ConfirmAction
    {
        Sell,
        Buy,
        Move,
        Uninstall
    }
}
#endregion
