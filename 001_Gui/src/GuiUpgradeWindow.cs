/*
 * Runs the upgrade dialog for one ship system. PeriodicUpdate is the single refresh: it lets the
 * counter clamp the selected level, then fills the stats columns, skill line, normal and sale
 * costs, sale banner and upgrade button from that level. The counter's plus and minus handlers
 * compare the new level with the previous one. When a plus press was blocked by skills, a red
 * skill line shows the next level's requirement for one second. ShowWindow picks the dialog for an
 * item or slot: this one, the paint preview, or a simple tooltip for countable items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This dialog shows the stats, skill need and cost of upgrading a system to the level chosen on
/// the counter. Upgrade hands off to GuiUpgradeConfirmWindow with that level.
/// </summary>
public class GuiUpgradeWindow : Gui.GuiDialog
{
	private const float SKILL_REQUIREMENTS_ERROR_DURATION = 1f;

	private const int BASE_BOTTOM_BREAKLINE_POS_Y = 465;

	private readonly GuiUpgradeWindowData data;

	private readonly GuiUpgradeCounter counter = new GuiUpgradeCounter();

	private readonly Gui.GuiPanel headerPanel = new Gui.GuiPanel();

	private readonly Gui.GuiLabel title;

	private readonly Gui.GuiAtlasImage itemIcon = new Gui.GuiAtlasImage();

	private readonly Gui.GuiLabel bannerPercent;

	private readonly Gui.GuiLabel description;

	private readonly Gui.GuiLabel stats1;

	private readonly Gui.GuiLabel stats2;

	private readonly Gui.GuiLabel stats3;

	private readonly Gui.GuiImage banner;

	private readonly Gui.GuiLabel skill;

	private readonly Gui.GuiAtlasImage skillIcon = new Gui.GuiAtlasImage(Gui.GuiAtlasImageBase.skillIconSize);

	private readonly Gui.Common.MoneyCost moneyCostWidget = new Gui.Common.MoneyCost();

	private readonly Gui.Common.MoneyCost moneyCostSaleWidget = new Gui.Common.MoneyCost();

	private readonly Gui.GuiLabel upgradeCostText;

	private readonly Gui.GuiLabel saleCostText;

	private readonly Gui.GuiButton upgrade = new Gui.GuiButton("%$bgo.EquipBuyPanel.DetailsWindow.gui_window_layout.label_0%");

	private readonly Gui.GuiButton close;

	private readonly Gui.GuiColoredBox bottomBreakline;

	private readonly bool canUpgrade;

	/// <summary>
	/// Level seen after the last plus or minus press. A plus press that leaves the level unchanged
	/// shows it was blocked.
	/// </summary>
	private int prevSelectedLevel;

	/// <summary>
	/// True while the red "skill too low" text should show. It is set by a blocked increment and
	/// cleared by a decrement or after one second.
	/// </summary>
	private bool displaySkillRequirementsError;

	private float skillRequirementsErrorStartTime;

	public GuiUpgradeWindow(GuiUpgradeWindowData data, bool canUpgrade)
	{
		Gui.Loaders.Load(this, "GUI/EquipBuyPanel/gui_upgrade_item_layout");
		this.data = data;
		this.canUpgrade = canUpgrade;
		this.Align = Gui.Align.MiddleCenter;
		this.Position = new Vector2(0f, 0f);
		this.OnClose = delegate
		{
			Game.UnregisterDialog(this);
		};
		this.title = this.Find<Gui.GuiLabel>("title");
		// The layout's title label is moved out of the dialog and into headerPanel, beside the
		// item icon.
		base.RemoveChild(this.title);
		this.title.Alignment = TextAnchor.UpperLeft;
		this.title.AutoSize = false;
		this.title.Size = new Vector2(400f, 40f);
		this.headerPanel.AddChild(this.itemIcon, Gui.Align.UpLeft);
		this.headerPanel.AddChild(this.title, Gui.Align.UpLeft, new Vector2(this.itemIcon.BottomRightCornerWithPadding.x + 4f, 0f));
		base.AddChild(this.headerPanel, Gui.Align.UpCenter, new Vector2(14f, 12f));
		base.AddChild(new Gui.GuiColoredBox(Gui.Options.PositiveColor, new Vector2(0f, 50f), new Vector2(300f, 1f)), Gui.Align.UpCenter);
		this.description = this.Find<Gui.GuiLabel>("description");
		this.description.Alignment = TextAnchor.UpperCenter;
		base.AddChild(new Gui.GuiColoredBox(Gui.Options.PositiveColor, new Vector2(0f, 235f), new Vector2(300f, 1f)), Gui.Align.UpCenter);
		if (data.Item != null)
		{
			// The counter starts at the system's current level. Stats then show the current
			// values, and the upgrade button is hidden.
			this.counter.selectedLevel = data.Item.Card.Level;
		}
		base.AddChild(this.counter, Gui.Align.UpCenter, new Vector2(0f, 240f));
		// The counter runs these handlers after it has asked this dialog to refresh, so they see
		// the already clamped level.
		this.counter.OnIncrementPressed += new Gui.AnonymousDelegate(this.OnCounterIncremented);
		this.counter.OnDecrementPressed += new Gui.AnonymousDelegate(this.OnCounterDecremented);
		this.stats1 = this.Find<Gui.GuiLabel>("stats1");
		this.stats1.Alignment = TextAnchor.UpperLeft;
		this.stats2 = this.Find<Gui.GuiLabel>("stats2");
		this.stats2.Alignment = TextAnchor.UpperLeft;
		this.stats3 = this.Find<Gui.GuiLabel>("stats3");
		this.stats3.Alignment = TextAnchor.UpperLeft;
		this.stats3.AllColor = Gui.Options.PositiveColor;
		base.AddChild(this.skillIcon, Gui.Align.UpLeft, new Vector2(25f, 496f));
		this.skill = this.Find<Gui.GuiLabel>("skill");
		this.skill.Alignment = TextAnchor.UpperLeft;
		this.upgradeCostText = this.Find<Gui.GuiLabel>("upgradeCostText");
		this.upgradeCostText.Alignment = TextAnchor.UpperLeft;
		base.AddChild(this.moneyCostWidget, Gui.Align.UpLeft, new Vector2(285f, 515f));
		this.bottomBreakline = new Gui.GuiColoredBox(Gui.Options.PositiveColor, new Vector2(0f, 465f), new Vector2(300f, 1f));
		base.AddChild(this.bottomBreakline, Gui.Align.UpCenter);
		this.banner = this.Find<Gui.GuiImage>("banner");
		this.banner.handleMouseInput = false;
		this.bannerPercent = this.Find<Gui.GuiLabel>("banner_percent");
		this.bannerPercent.Alignment = TextAnchor.UpperCenter;
		this.saleCostText = this.Find<Gui.GuiLabel>("saleCostText");
		this.saleCostText.Text = "%$bgo.EquipBuyPanel.DetailsWindow.gui_window_layout.salecost_label%";
		this.saleCostText.Alignment = TextAnchor.UpperLeft;
		base.AddChild(this.moneyCostSaleWidget, Gui.Align.UpLeft, new Vector2(285f, 480f));
		this.upgrade.Pressed = delegate
		{
			// The confirm window gets the level picked on the counter. This dialog closes after
			// registering it.
			GuiUpgradeConfirmWindow windowToReplace = new GuiUpgradeConfirmWindow(data, this.counter.selectedLevel);
			Game.RegisterDialog(windowToReplace, true);
			this.OnClose();
		};
		base.AddChild(this.upgrade, Gui.Align.DownCenter, new Vector2(0f, -20f));
		this.close = new Gui.GuiButton("%$bgo.EquipBuyPanel.DetailsWindow.gui_window_layout.label_1%");
		this.close.OnClick = delegate
		{
			this.OnClose();
		};
		base.AddChild(this.close, Gui.Align.DownCenter, new Vector2(130f, -20f));
		base.AddChild(new Gui.Timer(1f));
		if (!canUpgrade)
		{
			this.upgrade.IsRendered = false;
		}
		// Fills every label once at construction, before the first periodic refresh.
		this.PeriodicUpdate();
	}

	private void ItemUpgradeSale(bool state)
	{
		this.banner.IsRendered = state;
		this.bannerPercent.IsRendered = state;
		ShopDiscount shopDiscount = this.data.Item.FindDiscountInUpgradeLevels();
		if (shopDiscount != null)
		{
			this.bannerPercent.Text = shopDiscount.Percentage + "%";
		}
		// During a sale, the bottom line moves up 10 px, from 465 to 455, to make room for the
		// banner.
		this.bottomBreakline.Position = new Vector2(this.bottomBreakline.Position.x, (float)(465 - (state ? 10 : 0)));
	}

	private void OnCounterIncremented()
	{
		// The level did not change and is still below MaxLevel, so the refusal came from
		// UpdateCounter's skill check. Example: skills allow level 5 but not 6; from 5, plus goes
		// to 6, the counter steps back to 5, and level 6 is checked here and fails.
		if (this.counter.selectedLevel == this.prevSelectedLevel && this.counter.selectedLevel < (int)this.data.Item.Card.MaxLevel)
		{
			int selectedLevel = this.counter.selectedLevel + 1;
			int num;
			List<PlayerSkill> list;
			if (!Game.Me.RequiresSkillsForSystem(this.data.Item, selectedLevel, out num, out list))
			{
				this.displaySkillRequirementsError = true;
				this.skillRequirementsErrorStartTime = Time.time;
				this.UpdateSkillRequirementsText();
			}
		}
		// Stored on every press, blocked or not, so the next press compares against the current
		// level.
		this.prevSelectedLevel = this.counter.selectedLevel;
	}

	private void OnCounterDecremented()
	{
		this.displaySkillRequirementsError = false;
		// Setting the start time to 0 makes the one-second check in UpdateSkillRequirementsText
		// count the error as expired.
		this.skillRequirementsErrorStartTime = 0f;
		this.prevSelectedLevel = this.counter.selectedLevel;
		this.UpdateSkillRequirementsText();
	}

	private void UpdateSkillRequirementsText()
	{
		if (this.data.Item.Card.SkillHashes.Length > 0)
		{
			this.skill.AllColor = Gui.Options.NormalColor;
			// Only the first required skill is shown. If the player has no record of it, the icon
			// is hidden and the text says no skill is required.
			PlayerSkill skillByHash = Game.Me.GetSkillByHash(this.data.Item.Card.SkillHashes[0]);
			if (skillByHash != null)
			{
				this.skillIcon.GuiCard = skillByHash.Card.GUICard;
				this.skillIcon.IsRendered = true;
			}
			else
			{
				this.skillIcon.IsRendered = false;
			}
			int selectedLevel = this.counter.selectedLevel;
			int num;
			List<PlayerSkill> list;
			Game.Me.RequiresSkillsForSystem(this.data.Item, selectedLevel, out num, out list);
			// The error expires one second after it started. This is checked only when this method
			// runs, for example from PeriodicUpdate.
			if (Time.time - this.skillRequirementsErrorStartTime >= 1f)
			{
				this.displaySkillRequirementsError = false;
			}
			if (this.displaySkillRequirementsError)
			{
				this.skill.AllColor = Gui.Options.NegativeColor;
				// While the error shows, the required skill level is taken for the refused level,
				// one above the selection, instead of the selected one.
				Game.Me.RequiresSkillsForSystem(this.data.Item, selectedLevel + 1, out num, out list);
			}
			this.skill.Text = "%$bgo.EquipBuyPanel.DetailsWindow.gui_upgradebar_tooltip_layout.text_label%%br%" + ((skillByHash == null) ? "%$bgo.shop.no_requires_skill%" : (skillByHash.Name + " " + num));
		}
		else
		{
			this.skill.Text = string.Empty;
		}
	}

	public static void UpdateMoneyCostWidget(Gui.Common.MoneyCost costWidget, ShipSystem shipSystem, int systemLevel, bool applyDiscount)
	{
		CurrencyAmount priceToUpgrade = shipSystem.GetPriceToUpgrade(systemLevel, applyDiscount);
		ShipConsumableCard shipConsumableCard = Game.Catalogue.FetchCard(215278030u, CardView.ShipConsumable) as ShipConsumableCard;
		ShipConsumableCard shipConsumableCard2 = Game.Catalogue.FetchCard(207047790u, CardView.ShipConsumable) as ShipConsumableCard;
		ShipConsumableCard shipConsumableCard3 = Game.Catalogue.FetchCard(264733124u, CardView.ShipConsumable) as ShipConsumableCard;
		ShipConsumableCard shipConsumableCard4 = Game.Catalogue.FetchCard(130920111u, CardView.ShipConsumable) as ShipConsumableCard;
		ShipConsumableCard shipConsumableCard5 = Game.Catalogue.FetchCard(254909109u, CardView.ShipConsumable) as ShipConsumableCard;
		Price price = new Price();
		// Each currency with a positive amount is added to the price with its own consumable card,
		// in this order.
		if (priceToUpgrade.Cubits > 0f)
		{
			price.items.Add(shipConsumableCard3, priceToUpgrade.Cubits);
		}
		if (priceToUpgrade.Tylium > 0f)
		{
			price.items.Add(shipConsumableCard, priceToUpgrade.Tylium);
		}
		if (priceToUpgrade.Titanium > 0f)
		{
			price.items.Add(shipConsumableCard2, priceToUpgrade.Titanium);
		}
		if (priceToUpgrade.Token > 0f)
		{
			price.items.Add(shipConsumableCard4, priceToUpgrade.Token);
		}
		if (priceToUpgrade.TuningKits > 0f)
		{
			price.items.Add(shipConsumableCard5, priceToUpgrade.TuningKits);
		}
		bool showIcons = true;
		// With no cost at all, a zero amount on the first currency's card is added and icons are
		// hidden, so the widget still has a price to draw.
		if (price.items.Count == 0)
		{
			price.items.Add(shipConsumableCard3, 0f);
			showIcons = false;
		}
		costWidget.Price = price;
		costWidget.ShowIcons(showIcons);
	}

	public override void PeriodicUpdate()
	{
		base.PeriodicUpdate();
		if (this.data == null || this.data.Item == null)
		{
			return;
		}
		this.title.Text = this.data.Item.ItemGUICard.Name;
		this.itemIcon.GuiCard = this.data.Item.ItemGUICard;
		this.headerPanel.ResizePanelToFitChildren();
		this.itemIcon.PositionX = this.title.TopLeftCornerWithPadding.x - 44f;
		this.itemIcon.PositionY = this.title.TopLeftCornerWithPadding.y;
		this.description.Text = this.data.Item.ItemGUICard.Description;
		// The counter must clamp selectedLevel before the stats, skill and cost lines below read
		// it.
		this.counter.UpdateCounter(this.data.Item);
		this.counter.IsRendered = this.data.Item.Card.UserUpgradeable;
		string text = string.Empty;
		string text2 = string.Empty;
		string text3 = string.Empty;
		this.GetStatsText(this.data.Item, this.counter.selectedLevel, ref text, ref text2, ref text3);
		this.stats1.Text = text;
		this.stats2.Text = text2;
		this.stats3.Text = text3;
		this.UpdateSkillRequirementsText();
		ShopItemType shopItemType = Shop.FindShopCategoryForSlotType(this.data.Item.Card.SlotType);
		bool flag = Shop.IsUpgradeDiscounted(shopItemType, this.counter.selectedLevel);
		GuiUpgradeWindow.UpdateMoneyCostWidget(this.moneyCostWidget, this.data.Item, this.counter.selectedLevel, false);
		GuiUpgradeWindow.UpdateMoneyCostWidget(this.moneyCostSaleWidget, this.data.Item, this.counter.selectedLevel, true);
		// Levels above 10 hide the normal cost and add a "tuning kits only" note. The strikeout
		// and sale cost show only at level 10 or below while that level is discounted.
		bool flag2 = this.counter.selectedLevel > 10;
		this.moneyCostWidget.IsRendered = !flag2;
		bool flag3 = !flag2 && flag;
		this.moneyCostWidget.ShowStrikeoutLine(flag3);
		this.saleCostText.IsRendered = (this.moneyCostSaleWidget.IsRendered = flag3);
		this.upgradeCostText.Text = "%$bgo.EquipBuyPanel.DetailsWindow.gui_window_layout.upgradecost_label%" + ((!flag2) ? string.Empty : ("%br%%$bgo.upgrade.tuning_kits_only%"));
		// No upgrade is offered when the picked level equals the owned level.
		this.upgrade.IsRendered = (this.canUpgrade && this.counter.selectedLevel != this.data.Item.Card.Level);
		// The banner follows whether any upgrade level is on sale, not just the selected one.
		bool isOnDiscount = this.data.Item.IsAnyUpgradeLevelOnSale();
		this.ItemUpgradeSale(isOnDiscount);
	}

	public static void ShowWindow(ShipSlot slot)
	{
		Gui.GuiDialog guiDialog;
		// Paint slots open the paint preview; other slots open this dialog, tied to the slot id,
		// with upgrading allowed.
		if (slot.Card.SystemType != ShipSlotType.ship_paint)
		{
			guiDialog = new GuiUpgradeWindow(new GuiUpgradeWindowData(slot.ServerID), true);
		}
		else
		{
			guiDialog = new GuiPaintsViewWindow(slot.System);
		}
		Game.RegisterDialog(guiDialog, true);
		Game.InputDispatcher.Focused = guiDialog;
	}

	/// <summary>
	/// ShipSystem items open a dialog as the slot overload does, but canUpgrade comes from the
	/// caller. ItemCountable items get a simple tooltip, and other item types open nothing.
	/// </summary>
	public static void ShowWindow(ShipItem item, bool canUpgrade)
	{
		if (item is ShipSystem)
		{
			Gui.GuiDialog guiDialog;
			if ((item as ShipSystem).Card.SlotType != ShipSlotType.ship_paint)
			{
				guiDialog = new GuiUpgradeWindow(new GuiUpgradeWindowData(item as ShipSystem), canUpgrade);
			}
			else
			{
				guiDialog = new GuiPaintsViewWindow(item as ShipSystem);
			}
			Game.RegisterDialog(guiDialog, true);
			Game.InputDispatcher.Focused = guiDialog;
		}
		else if (item is ItemCountable)
		{
			Gui.GuiDialog window = new Gui.CharacterStatus.InflightShop.TooltipSimple(item);
			Gui.GuiLabel guiLabel = window.Find<Gui.GuiLabel>("subTitle");
			// Without upgrade rights, the tooltip's subtitle is blanked.
			if (!canUpgrade && guiLabel != null)
			{
				guiLabel.Text = string.Empty;
			}
			window.Align = Gui.Align.MiddleCenter;
			window.Position = new Vector2(0f, 0f);
			Gui.GuiButton guiButton = new Gui.GuiButton("%$bgo.common.close%");
			guiButton.Pressed = delegate
			{
				window.OnClose();
			};
			// The tooltip grows 20 px so the added close button fits below its content.
			window.SizeY += 20f;
			window.AddChild(guiButton, Gui.Align.DownCenter, new Vector2(0f, -15f));
			window.OnClose = delegate
			{
				Game.UnregisterDialog(window);
			};
			Game.RegisterDialog(window, true);
			Game.InputDispatcher.Focused = window;
		}
	}

	/// <summary>
	/// Builds three columns with one line per stat: names, values, and changes. When newLevel
	/// equals the owned level, current stats are used. Otherwise stats are compared with the card
	/// for newLevel.
	/// </summary>
	private void GetStatsText(ShipSystem system, int newLevel, ref string nameStats, ref string baseStats, ref string diffStats)
	{
		nameStats = string.Empty;
		baseStats = string.Empty;
		diffStats = string.Empty;
		List<SystemsStatsGenerator.StatInfoDesc> list;
		if (system.Card.Level == newLevel)
		{
			list = SystemsStatsGenerator.GenerateDescriptions(system);
			list.Add(SystemsStatsGenerator.GetDurabilityDescription(system, null));
		}
		else
		{
			list = SystemsStatsGenerator.GenerateDescriptions(system, system.Card.GetNextCardByLevel(newLevel), false);
			list.Add(SystemsStatsGenerator.GetDurabilityDescription(system, system.Card.GetNextCardByLevel(newLevel)));
		}
		foreach (SystemsStatsGenerator.StatInfoDesc current in list)
		{
			nameStats = nameStats + current.Name + "\n";
			baseStats = baseStats + current.StatFormatedValue + "\n";
			SystemsStatsGenerator.StatInfoDescWithDiff statInfoDescWithDiff = current as SystemsStatsGenerator.StatInfoDescWithDiff;
			// A change with no digit other than 0 gets a blank line, which keeps the three columns
			// row-aligned.
			if (statInfoDescWithDiff != null && !GuiUpgradeWindow.ContainsOnlyZeros(statInfoDescWithDiff.DiffStatFormat))
			{
				diffStats = diffStats + statInfoDescWithDiff.DiffStatFormat + "\n";
			}
			else
			{
				diffStats += "\n";
			}
		}
	}

	/// <summary>
	/// True when every digit is 0. Signs, points and units are ignored: "+0.00" gives true, "-0.5"
	/// gives false, and a string with no digits gives true.
	/// </summary>
	private static bool ContainsOnlyZeros(string statDiff)
	{
		string text = statDiff;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (char.IsDigit(c) && c != '0')
			{
				return false;
			}
		}
		return true;
	}
}
