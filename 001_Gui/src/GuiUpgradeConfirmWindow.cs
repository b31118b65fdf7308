/*
 * Shows a confirmation dialog for raising one ship system to a chosen level, with two paths:
 * paying the resource price, or spending tuning kits whose count sets a success chance. The
 * constructor lays out both sections and skips the kit section when the undiscounted cubit price
 * is zero. It then calls PeriodicUpdate, which recomputes visibility, prices, the discount banner
 * and the success percentage from the item, the hold and the counter. Confirming with resources
 * first checks the hold against the discounted price. Confirming with kits opens a GuiUpgrading
 * progress dialog before sending the request, and cancel returns to GuiUpgradeWindow.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class GuiUpgradeConfirmWindow : GuiDialog
{
    /// <summary>
    /// Source of the item being upgraded; it is also passed on to the upgrade and progress windows
    /// that replace this dialog.
    /// </summary>
    public readonly GuiUpgradeWindowData data;
    /// <summary>
    /// Target level. PeriodicUpdate allows the resource path up to 10, and the kit path only when
    /// this is exactly one above the card's current level.
    /// </summary>
    public readonly int wantedLevel;
    GuiLabel resTitle = new GuiLabel(Options.FontBGM_BT, 17);
    Gui.Common.MoneyCost resMoney = new Gui.Common.MoneyCost();
    Gui.Common.MoneyCost resMoneyDiscounted = new Gui.Common.MoneyCost();
    GuiLabel resConfirmQuestion = new GuiLabel("%$bgo.upgrade.are_you_sure%", Options.FontBGM_BT, 14);
    GuiButton resConfirm = new GuiButton("%$bgo.upgrade.confirm%");
    GuiButton resCancel = new GuiButton("%$bgo.common.cancel%");
    GuiLabel resError = new GuiLabel("%$bgo.upgrade.error_1%", Options.FontBGM_BT, 16);
    
	/// <summary>
	/// Set once in the constructor; it decides whether the kit controls are added and whether the
	/// discounted success chance may show.
	/// </summary>
	readonly bool isTkUpgradable;
	readonly GuiImage banner;
	readonly GuiLabel banner_percent;
    Gui.Common.Counter tkCounter = new Gui.Common.Counter();
    GuiLabel tkMessage = new GuiLabel("%$bgo.upgrade.message1%", Options.FontBGM_BT, 17);
    GuiLabel successChance = new GuiLabel("00%", Options.FontBGM_BT, 40);
	GuiLabel successChanceDiscounted = new GuiLabel("00%", Options.FontBGM_BT, 40);
    GuiLabel tkUseLabel = new GuiLabel("%$bgo.upgrade.use%", Options.FontBGM_BT, 16);
    GuiLabel tkKitsLabel = new GuiLabel("%$bgo.upgrade.tuning_kits%", Options.FontBGM_BT, 16);
    GuiLabel tkConfirmQuestion = new GuiLabel("%$bgo.upgrade.are_you_sure%", Options.FontBGM_BT, 14);
	/// <summary>
	/// Thin bars drawn across the original price and the original success chance while a discount
	/// applies.
	/// </summary>
	readonly GuiColoredBox strikeOriginalResMoneyLine;
	readonly GuiColoredBox strikeOriginalSuccessChanceLine;
    GuiLabel tkMoney = new GuiLabel(Options.FontBGM_BT, 14);
    GuiButton tkConfirm = new GuiButton("%$bgo.upgrade.confirm%");
    GuiButton tkCancel = new GuiButton("%$bgo.common.cancel%");
    GuiLabel tkError = new GuiLabel(Options.FontBGM_BT, 16);


    /// <summary>
    /// Initializes a new instance of the <see cref="GuiUpgradeConfirmWindow" /> class.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="level"></param>
    public GuiUpgradeConfirmWindow(GuiUpgradeWindowData data, int level)
    {
        this.data = data;
        this.wantedLevel = level;

        Align = Gui.Align.MiddleCenter;
        Position = new Vector2(0, 0);
        Size = new Vector2(460, 460);

        OnClose = () =>
            {
                Game.UnregisterDialog(this);
            };

        AddChild(new GuiLabel("%$bgo.upgrade.upgrage_with_resources%", Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 15));
		AddChild(new GuiColoredBox(Options.PositiveColor, new Vector2(0, 50), new Vector2(300, 1)), Align.UpCenter);

        resTitle.WordWrap = true;
        resTitle.SizeX = 420;
        resTitle.Alignment = TextAnchor.UpperCenter;
        AddChild(resTitle, Align.UpCenter, new Vector2(0, 60));
        AddChild(resMoney, Align.UpCenter, new Vector2(0, 120));
        AddChild(resMoneyDiscounted, Align.UpCenter, new Vector2(0, 105));
        AddChild(resConfirmQuestion, Align.UpCenter, new Vector2(0, 140));
        
        resConfirm.SizeY = 21;
        resConfirm.Font = Options.FontBGM_BT;
        resConfirm.FontSize = 14;
        AddChild(resConfirm, Align.UpCenter, new Vector2(-100, 170));
        resCancel.SizeY = 21;
        resCancel.Font = Options.FontBGM_BT;
        resCancel.FontSize = 14;
        AddChild(resCancel, Align.UpCenter, new Vector2(100, 170));
        
        resError.WordWrap = true;
        resError.SizeX = 380;
        resError.Alignment = TextAnchor.UpperCenter;
        AddChild(resError, Align.UpCenter, new Vector2(0, 100));

		// The kit controls are added as children only when the undiscounted cubit price is above
		// zero, though PeriodicUpdate still sets their visibility flags either way.
		isTkUpgradable = data.Item.GetPriceToUpgrade(level, false).Cubits > 0.0f;
		if (isTkUpgradable)
		{
			AddChild(new GuiColoredBox(Options.PositiveColor, new Vector2(0, 210), new Vector2(300, 1)), Align.UpCenter);

			AddChild(new GuiLabel("%$bgo.upgrade.upgrage_with_tuning_kits%", Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 223));
			AddChild(new GuiColoredBox(Options.PositiveColor, new Vector2(0, 260), new Vector2(300, 1)), Align.UpCenter);

			tkCounter.TextboxWidth = 22;
			// The counter sits at the centre, and the use and kits labels beside it get their X
			// positions in PeriodicUpdate from the measured widths.
			AddChild(tkCounter, Align.UpCenter, new Vector2(0, 275));
			AddChild(tkUseLabel, Align.UpCenter, new Vector2(0, 271));
			AddChild(tkKitsLabel, Align.UpCenter, new Vector2(0, 271));
			AddChild(tkMessage, Align.UpCenter, new Vector2(0, 300));
			AddChild(tkMoney, Align.UpCenter, new Vector2(0, 360));
			AddChild(tkConfirmQuestion, Align.UpCenter, new Vector2(0, 380));

			tkConfirm.SizeY = 21;
			tkConfirm.Font = Options.FontBGM_BT;
			tkConfirm.FontSize = 14;
			AddChild(tkConfirm, Align.UpCenter, new Vector2(-100, 410));

			tkCancel.SizeY = 21;
			tkCancel.Font = Options.FontBGM_BT;
			tkCancel.FontSize = 14;
			// Added without placement because PeriodicUpdate sets its alignment and position,
			// which depend on whether either section is usable.
			AddChild(tkCancel);

			tkError.WordWrap = true;
			tkError.SizeX = 380;
			tkError.Alignment = TextAnchor.UpperCenter;
			AddChild(tkError, Align.UpCenter, new Vector2(0, 300));

			// Its alignment and position are set in each PeriodicUpdate, depending on whether a
			// discount applies.
			AddChild(successChance);
		}

		strikeOriginalResMoneyLine = new GuiColoredBox(Options.PositiveColor);
		strikeOriginalResMoneyLine.Size = new Vector2(150, 2);
		// Sits at y 126, across the undiscounted price at y 120, while the discounted price is
		// drawn above it at y 105.
		AddChild(strikeOriginalResMoneyLine, Align.UpCenter, new Vector2(0, 126));

		successChanceDiscounted.NormalColor = Options.PositiveColor;
		AddChild(successChanceDiscounted);
		
		strikeOriginalSuccessChanceLine = new GuiColoredBox(Options.PositiveColor);
		// Its position and length are set in PeriodicUpdate from the bracketed percentage text.
		AddChild(strikeOriginalSuccessChanceLine, Align.UpLeft);

		banner = new GuiImage("GUI/EquipBuyPanel/DetailsWindow/banner");
		banner.Position = new Vector2(385, 2);
		banner.handleMouseInput = false;
		AddChild(banner);
		banner_percent = new GuiLabel(Options.FontBGM_BT, 15);
		banner_percent.Position = new Vector2(418, 19);
		banner_percent.Size = new Vector2(34, 16);
		AddChild(banner_percent);

        resCancel.Pressed = resCancel_OnClick;
		// Both cancel buttons share one handler, so either of them returns to the upgrade window.
		tkCancel.Pressed = resCancel.Pressed;

        resConfirm.Pressed = resConfirm_OnClick;

		tkConfirm.Pressed = tkConfirm_OnClick;

        AddChild(new Gui.Timer(1));

        // Runs once here so the first display already shows the right prices, visibility and kit
        // limit.
        PeriodicUpdate();
    }

    /// <summary>
    /// Closes this dialog, which unregisters it, and opens a fresh GuiUpgradeWindow for the same
    /// data.
    /// </summary>
    void resCancel_OnClick()
    {
        OnClose();
        GuiUpgradeWindow window = new GuiUpgradeWindow(data, true);
        Game.RegisterDialog(window, true);
    }

    /// <summary>
    /// Checks the hold against the discounted price. If anything is short, it plays the
    /// illegal-action sound and posts ShopResourcesMissing with the list, which ShopMediator turns
    /// into the can't-buy window. Otherwise it requests the upgrade. The dialog closes in both
    /// cases.
    /// </summary>
    void resConfirm_OnClick()
    {
        List<ResourceType> missingResources = GetMissingRessources(data.Item, wantedLevel);
        if (missingResources.Count > 0)
        {
            GUISound.Instance.OnIllegalAction();
            FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, missingResources);
        }
        else
        {
            data.Item.Upgrade(wantedLevel);
        }
        OnClose();
    }

    /// <summary>
    /// Any existing GuiUpgrading is unregistered and closed first so only one progress dialog is
    /// open. The new one is registered before the pack request is sent, and this dialog closes
    /// last.
    /// </summary>
    void tkConfirm_OnClick()
    {
        GuiUpgrading windowu = Game.GUIManager.Find<GuiUpgrading>();
        if (windowu != null)
        {
            Game.UnregisterDialog(windowu);
            windowu.OnClose();
        }

        GuiUpgrading window = new GuiUpgrading(data);
        Game.RegisterDialog(window, true);
        // The counter value is cast to uint. Its maximum is limited in PeriodicUpdate to the
        // suggested count and the kits held.
        data.Item.UpgradeSystemByPack((uint)tkCounter.Value);
        OnClose();
    }

    /// <summary>
    /// Builds the list of resource types whose hold count is below the discounted upgrade price, so
    /// an empty list means the player can pay. Each fixed GUID is compared with the cost of the
    /// type added in the same branch. A cost of zero never adds an entry.
    /// </summary>
    public List<ResourceType> GetMissingRessources(ShipSystem system, int wantedLevel)
    {
        List<ResourceType> missingResources = new List<ResourceType>();
        CurrencyAmount priceString = system.GetPriceToUpgrade(wantedLevel, true);
        float cubcost = priceString.Cubits;
        float tyliumcost = priceString.Tylium;
        float tokencost = priceString.Token;

        if (Game.Me.Hold.GetCountByGUID(264733124) < cubcost)
        {
            missingResources.Add(ResourceType.Cubits);
        }

        if (Game.Me.Hold.GetCountByGUID(215278030) < tyliumcost)
        {
            missingResources.Add(ResourceType.Tylium);
        }

        if (Game.Me.Hold.GetCountByGUID(130920111) < tokencost)
        {
            missingResources.Add(ResourceType.Token);
        }

        return missingResources;
    }

    /// <summary>
    /// Recalculates the whole dialog state on each call: label positions, title, which section or
    /// error is visible, discount layout, success percentages and counter limit. Hold counts are
    /// read fresh each time.
    /// </summary>
    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();

		// Places the two labels on either side of the counter with a 10 px gap. For example, label
		// width 40 and counter width 60 give X -60 for the left label and 60 for the right.
		tkUseLabel.PositionX = -tkUseLabel.SizeX / 2 - tkCounter.SizeX / 2 - 10;
		tkKitsLabel.PositionX = tkKitsLabel.SizeX / 2 + tkCounter.SizeX / 2  + 10;

        resTitle.Text = BsgoLocalization.Get("%$bgo.upgrade.cost_1%", data.Item.ItemGUICard.Name, wantedLevel);

        // True when the wanted level is within the cap of 10. That is when the resource section
        // is shown; otherwise only the error is shown.
        bool levelWithinCap = wantedLevel <= 10;
        // Kits can only reach the next level. With current level 4, wantedLevel 5 gives true and
        // wantedLevel 6 gives false.
        bool enoughUpgradeLevel = (wantedLevel - data.Item.Card.Level == 1);
        resTitle.IsRendered = levelWithinCap;
        resMoney.IsRendered = levelWithinCap;
        resConfirmQuestion.IsRendered = levelWithinCap;
        resConfirm.IsRendered = levelWithinCap;
        resCancel.IsRendered = levelWithinCap;
        resError.IsRendered = !levelWithinCap;
        int tuningkitcount = (int)Game.Me.Hold.GetCountByGUID(254909109);
        // The kit controls appear only when the step is one level and the hold has at least one
        // kit. Otherwise tkError says which condition failed.
        bool allTheTK = (enoughUpgradeLevel && tuningkitcount > 0);
        tkMessage.IsRendered = allTheTK;
        successChance.IsRendered = allTheTK;
        tkUseLabel.IsRendered = allTheTK;
        tkKitsLabel.IsRendered = allTheTK;
        tkConfirmQuestion.IsRendered = allTheTK;
        tkCounter.IsRendered = allTheTK;
        tkMoney.IsRendered = allTheTK;
        tkConfirm.IsRendered = allTheTK;
        tkError.IsRendered = !allTheTK;

        if (!allTheTK)
        {
            if (!enoughUpgradeLevel)
            {
                // Names the level kits can currently reach, one above the card's level.
                tkError.Text = BsgoLocalization.Get("%$bgo.upgrade.error_2%", data.Item.ItemGUICard.Name, data.Item.ItemGUICard.Level + 1);
            }
            else
            {
                tkError.Text = "%$bgo.upgrade.error_no_tuning_kits%";
            }
        }

		CurrencyAmount actualPrice = data.Item.GetPriceToUpgrade(wantedLevel, false);
        // Despite the names, these hold the cubit price of the upgrade without and with the
        // discount. The success percentages below are derived from them.
        float trueChance = actualPrice.Cubits;

		CurrencyAmount discountedPrice = data.Item.GetPriceToUpgrade(wantedLevel, true);
		float discountedChance = discountedPrice.Cubits;

		GuiUpgradeWindow.UpdateMoneyCostWidget(resMoney, data.Item, wantedLevel, false);
		GuiUpgradeWindow.UpdateMoneyCostWidget(resMoneyDiscounted, data.Item, wantedLevel, true);

		ShopItemType upgradeShopCategory = Shop.FindShopCategoryForSlotType(data.Item.Card.SlotType);
		// This flag controls the banner, the discounted resource price and its strike bar. The
		// discounted success figure additionally needs the kit path shown and kit upgrades
		// possible.
		bool isDiscounted = Shop.IsUpgradeDiscounted(upgradeShopCategory, wantedLevel);

		banner.IsRendered = isDiscounted;
		banner_percent.IsRendered = isDiscounted;
		resMoneyDiscounted.IsRendered = levelWithinCap && isDiscounted;
		strikeOriginalResMoneyLine.IsRendered = levelWithinCap && isDiscounted;
		successChanceDiscounted.IsRendered = isDiscounted && allTheTK && isTkUpgradable;
		strikeOriginalSuccessChanceLine.IsRendered = isDiscounted && allTheTK && isTkUpgradable;

		if (isDiscounted)
		{
			successChance.Align = Align.UpLeft;

			// With a discount, the original percentage moves right of centre and the discounted
			// one left of it, so both share the row at y 320.
			successChance.Position = new Vector2(SizeX / 2 + 10, 320);
			successChanceDiscounted.Position = new Vector2(SizeX / 2 - 110, 320);

			var discountInfo = data.Item.FindDiscountInUpgradeLevels();
			banner_percent.Text = discountInfo.Percentage + "%";
        }
        else
        {
			successChance.Align = Align.UpCenter;
			successChance.Position = new Vector2(0, 320);
        }

        // A cubit price near zero would make the ratio meaningless, so any chosen kit counts as
        // certain: counter 1 shows 100% and counter 0 shows 0%.
        if (Mathf.Abs(trueChance) < 0.01f)
        {
			successChance.Text = successChanceDiscounted.Text = (tkCounter.Value > 0 ? "100%" : "0%");
        }
        else
        {
			successChance.Text = GetSuccessrateString(trueChance);
			successChanceDiscounted.Text = GetSuccessrateString(discountedChance);
        }

		if (isDiscounted)
		{
			// The original figure is bracketed and struck through. For "(80%)" the bar is 30 + 5 ×
			// 20 = 130 px wide.
			successChance.Text = "(" + successChance.Text + ")";
			strikeOriginalSuccessChanceLine.Position = new Vector2(SizeX / 2, 342);

			int lineLength = 30 + successChance.Text.Length * 20;
			strikeOriginalSuccessChanceLine.Size = new Vector2(lineLength, 4);
		}

		var cappedCost = isDiscounted ? discountedChance : trueChance;
        // One kit per 1000 cubits, rounded up, with a minimum of one. A price of 2500 suggests 3,
        // and the counter's maximum is the smaller of that and the kits held, so 0 kits gives a
        // maximum of 0.
        var suggestedTKCount = Mathf.CeilToInt(cappedCost / 1000);
        if (suggestedTKCount == 0)
        {
            suggestedTKCount = 1;
        }
        tkCounter.MaxValue = Mathf.Min(suggestedTKCount, tuningkitcount);
        tkMoney.Text = BsgoLocalization.Get("%$bgo.upgrade.cost_2%", tkCounter.Value, tuningkitcount);

        // When neither path is available, the only cancel button moves to the middle, just above
        // the bottom edge. Otherwise it sits beside tkConfirm at x 100.
        tkCancel.Align = (!levelWithinCap && !allTheTK) ? Align.MiddleCenter : Align.UpCenter;
        tkCancel.Position = (!levelWithinCap && !allTheTK) ? new Vector2(0, -15) : new Vector2(100, 410);
    }

    /// <summary>
    /// Treats each kit as 1000 cubits and expresses the counter as a floored percentage of the
    /// price, clamped to 0–100. A price of 2500 with 2 kits gives floor(200000 / 2500) = 80, so
    /// "80%".
    /// </summary>
    string GetSuccessrateString(float c)
    {
        var ret = c == 0 ? 101 : Mathf.Clamp((int)Mathf.Floor(tkCounter.Value * 1000.0f * 100.0f / c), 0, 100);
		return ret + "%";
    }

    

    /// <summary>
    /// Editor entry point: opens the dialog for the active ship's slot i, targeting one level above
    /// its system's current level.
    /// </summary>
    [Gui2Editor]
    public static void Show(int i)
    {
        GuiUpgradeConfirmWindow window = new GuiUpgradeConfirmWindow(new GuiUpgradeWindowData(Game.Me.Hangar.ActiveShip.Slots[i].ServerID), Game.Me.Hangar.ActiveShip.Slots[i].System.Card.Level + 1);
        Game.RegisterDialog(window, true);
    }
    
}
