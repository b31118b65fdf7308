/*
 * Builds the shop's column of category buttons and turns the chosen category into a predicate over
 * ship items. Each button carries a Select method and a subtype panel. A Select method replaces
 * SelectedFilter, whose setter calls the one registered handler, and then marks only its own
 * button as pressed. SelectCategory maps a shop category and item type onto those same Select
 * methods. IsInShop switches the last button between special offers and all items, and re-applies
 * it if it is the pressed one. On construction the resource category is selected.
 */
using System;
using System.Collections.Generic;

public class GUIShopTypeFilter : GUIVerticalLayout
{
    private readonly GUIShopCategoryButton allButton;
    private readonly GUIShopCategoryButton weaponButton;
    private readonly GUIShopCategoryButton computerButton;
    private readonly GUIShopCategoryButton hullButton;
    private readonly GUIShopCategoryButton engineButton;
    private readonly GUIShopCategoryButton resourceButton;
    private readonly GUIShopCategoryButton consumableButton;
    private readonly GUIShopCategoryButton boosterButton;
    private readonly GUIShopCategoryButton paintButton;
    private readonly GUIShopCategoryButton avionicsButton;
    /// <summary>
    /// The list sets the display order, since buttons are added as panels in this order. It is also
    /// the set that SelectButton treats as one radio group.
    /// </summary>
    private readonly List<GUIShopCategoryButton> buttons = new List<GUIShopCategoryButton>();

    /// <summary>
    /// The current predicate; it is null only until the constructor's final SelectResources call.
    /// </summary>
    private Predicate<ShipItem> selectedFilter;

    public delegate void dHandler();

    /// <summary>
    /// Only one callback is kept; assigning Handler replaces the previous one.
    /// </summary>
    protected dHandler handler;

    public GUIShopTypeFilter(SmartRect parent)
        : base(parent)
    {
        this.IsRendered = true;

        // The all button starts in special-offers mode; IsInShop can later switch its header, icon
        // and handler.
        var specialOffersFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.hot%", this, true);
        this.allButton = new GUIShopCategoryButton("icon_bonus", this.SelectSpecialOffers, specialOffersFilter);

        var weaponFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.weapon%", this, false);
        // Each sub-button pairs a label key with a shop category, an item type and a list of
        // strings handed to GUIShopSubtypeFilter.
        weaponFilter.AddButton("%$bgo.shop.category.weapon.cannon%", ShopCategory.System, ShopItemType.Weapon, new string[] { "cannon" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.launcher%", ShopCategory.System, ShopItemType.Weapon, new string[] { "missile" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.torpedo_launcher%", ShopCategory.System, ShopItemType.Weapon, new string[] { "torpedo" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.flak%", ShopCategory.System, ShopItemType.Weapon, new string[] { "flak" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.pd%", ShopCategory.System, ShopItemType.Weapon, new string[] { "pd" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.deployable%", ShopCategory.System, ShopItemType.Weapon, new string[] { "deployable" });
        weaponFilter.AddButton("%$bgo.shop.category.weapon.mining%", ShopCategory.System, ShopItemType.Weapon, new string[] { "mining" });
        
        this.weaponButton = new GUIShopCategoryButton("icon_weapons", this.SelectWeapons, weaponFilter);

        var computerFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.computer%", this, false);
        computerFilter.AddButton("%$bgo.shop.category.computer.navigation%", ShopCategory.System, ShopItemType.Computer, new string[] { "navigation" });
        computerFilter.AddButton("%$bgo.shop.category.computer.electronic_warfare%", ShopCategory.System, ShopItemType.Computer, new string[] { "e_war" });
        computerFilter.AddButton("%$bgo.shop.category.computer.electronic_support%", ShopCategory.System, ShopItemType.Computer, new string[] { "e_support" });
        computerFilter.AddButton("%$bgo.shop.category.computer.power%", ShopCategory.System, ShopItemType.Computer, new string[] { "power" });
        computerFilter.AddButton("%$bgo.shop.category.computer.scanner%", ShopCategory.System, ShopItemType.Computer, new string[] { "scanner" });

        this.computerButton = new GUIShopCategoryButton("icon_computer", this.SelectComputer, computerFilter);

        var hullFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.hull%", this, false);
        hullFilter.AddButton("%$bgo.shop.category.hull.armor%", ShopCategory.System, ShopItemType.Hull, new string[]{"armor"});
        hullFilter.AddButton("%$bgo.shop.category.hull.flare_launcher%", ShopCategory.System, ShopItemType.Hull, new string[]{"flare"});
        hullFilter.AddButton("%$bgo.shop.category.hull.mine_launcher%", ShopCategory.System, ShopItemType.Hull, new string[]{"mine"});
        hullFilter.AddButton("%$bgo.shop.category.hull.system_modifications%", ShopCategory.System, ShopItemType.Hull, new string[]{"system_modification"});
        hullFilter.AddButton("%$bgo.shop.category.hull.repair%", ShopCategory.System, ShopItemType.Hull, new string[]{"repair"});

        this.hullButton = new GUIShopCategoryButton("icon_hull", this.SelectHull, hullFilter);

        var engineFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.engine%", this, false);
        // A single sub-button may carry several strings; maneuver passes two.
        engineFilter.AddButton("%$bgo.shop.category.engine.maneuver%", ShopCategory.System, ShopItemType.Engine, new string[]{"gyro", "slide"});
        engineFilter.AddButton("%$bgo.shop.category.engine.thruster%", ShopCategory.System, ShopItemType.Engine, new string[]{"thruster"});
        engineFilter.AddButton("%$bgo.shop.category.engine.evasion%", ShopCategory.System, ShopItemType.Engine, new string[]{"evasion"});
        engineFilter.AddButton("%$bgo.shop.category.engine.ftl%", ShopCategory.System, ShopItemType.Engine, new string[] { "ftl" });

        this.engineButton = new GUIShopCategoryButton("icon_engine", this.SelectEngine, engineFilter);

        var consumableFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.consumable%", this, false);
        // Consumable sub-buttons pass only a category and an item type, with no string list.
        consumableFilter.AddButton("%$bgo.shop.category.consumable.round%", ShopCategory.Consumable, ShopItemType.Round);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.missile%", ShopCategory.Consumable, ShopItemType.Missile);
        // Torpedo and anti-capital missile consumables share one sub-button, so they are matched
        // through a custom predicate.
        Predicate<ShipItem> torpedoFilter = delegate(ShipItem shipItem) { return shipItem.ShopItemCard.ItemType == ShopItemType.Torpedo || shipItem.ShopItemCard.ItemType == ShopItemType.AntiCapitalMissile; };
        consumableFilter.AddButton("%$bgo.shop.category.consumable.torpedo%", ShopCategory.Consumable, torpedoFilter);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.repair%", ShopCategory.Consumable, ShopItemType.Repair);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.power%", ShopCategory.Consumable, ShopItemType.Power);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.flare%", ShopCategory.Consumable, ShopItemType.Flare);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.mine%", ShopCategory.Consumable, ShopItemType.Mine);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.flak%", ShopCategory.Consumable, ShopItemType.Flak);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.pd%", ShopCategory.Consumable, ShopItemType.PointDefense);
        consumableFilter.AddButton("%$bgo.shop.category.consumable.metal_plate%", ShopCategory.Consumable, ShopItemType.MetalPlate);
        // Radio, tech analysis, radiation control and jump target transponder items are grouped
        // under one misc sub-button.
        Predicate<ShipItem> miscFilter = delegate(ShipItem shipItem) { return shipItem.ShopItemCard.ItemType == ShopItemType.Radio ||
                                                                            shipItem.ShopItemCard.ItemType == ShopItemType.TechAnalysis ||
                                                                            shipItem.ShopItemCard.ItemType == ShopItemType.RadiationControl ||
                                                                            shipItem.ShopItemCard.ItemType == ShopItemType.JumpTargetTransponder; };
        consumableFilter.AddButton("%$bgo.shop.category.consumable.misc%", ShopCategory.Consumable, miscFilter);

        this.consumableButton = new GUIShopCategoryButton("icon_consumables", this.SelectConsumables, consumableFilter);

        // Resource, booster, paint and avionics panels get no sub-buttons.
        var resourceFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.resource%", this, true);
        this.resourceButton = new GUIShopCategoryButton("icon_resources", this.SelectResources, resourceFilter);

        var boosterFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.booster%", this, true);
        this.boosterButton = new GUIShopCategoryButton("icon_booster", this.SelectBooster, boosterFilter);

        var paintFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.paint%", this, true);
        this.paintButton = new GUIShopCategoryButton("icon_paints", this.SelectPaints, paintFilter);

        var avionicsFilter = new GUIShopSubtypeFilter("%$bgo.shop.category.avionics%", this, true);
        this.avionicsButton = new GUIShopCategoryButton("icon_avionics", this.SelectAvionics, avionicsFilter);

        // The all button is added last, so it ends up at the end of the column.
        this.buttons.Add(resourceButton);
        this.buttons.Add(consumableButton);
        this.buttons.Add(boosterButton);
        this.buttons.Add(weaponButton);
        this.buttons.Add(computerButton);
        this.buttons.Add(hullButton);
        this.buttons.Add(engineButton);
        this.buttons.Add(paintButton);
        this.buttons.Add(avionicsButton);
        this.buttons.Add(allButton);

        foreach (var button in this.buttons)
        {
            AddPanel(button);
        }

        // Runs before any Handler can be assigned, so it only sets the initial filter and pressed
        // state and notifies no one.
        this.SelectResources();
    }

    /// <summary>
    /// The setter calls the handler on every assignment, even when the same predicate is set again.
    /// </summary>
    public Predicate<ShipItem> SelectedFilter
    {
        get
        {
            return this.selectedFilter;
        }
        set
        {
            this.selectedFilter = value;

            if (handler != null)
                handler();
        }
    }

    public dHandler Handler { set { handler = value; } }

    /// <summary>
    /// The all button shows special offers in the shop and every item otherwise, with a matching
    /// header and icon.
    /// </summary>
    public void IsInShop(bool value)
    {
        if (value)
        {
            allButton.Header = "%$bgo.shop.category.hot%";
            allButton.Button.Handler = SelectSpecialOffers;
        }
        else
        {
            allButton.Header = "%$bgo.shop.category.all%";
            allButton.Button.Handler = SelectAll;
        }
        allButton.IconPath = value ? "icon_bonus" : "icon_all";

        // If the all button is already pressed, its new handler runs at once so the active filter
        // matches the new mode.
        if (allButton.Button.IsPressed)
        {
            allButton.Button.Handler();
        }
    }

    private void SelectAll()
    {
        // The filter is set first, so the handler runs before the pressed states change.
        this.SelectedFilter = this.GetAllFilter();
        SelectButton(allButton);
    }

    private void SelectWeapons()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Weapon);
        SelectButton(weaponButton);
    }

    private void SelectHull()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Hull);
        SelectButton(hullButton);
    }

    private void SelectComputer()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Computer);
        SelectButton(computerButton);
    }

    private void SelectEngine()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Engine);
        SelectButton(engineButton);
    }

    public void SelectResources()
    {
        // Two types go through the params overload, so the resource button also lists junk.
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Resource, ShopItemType.Junk);
        SelectButton(resourceButton);
    }

    private void SelectBooster()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Augment);
        SelectButton(boosterButton);
    }

    private void SelectConsumables()
    {
        // The list contains every item type that the consumable sub-buttons select, 15 in all, so
        // the category view covers them all.
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Round, ShopItemType.PointDefense, ShopItemType.Flak, ShopItemType.Mine, ShopItemType.Missile, ShopItemType.Flare, ShopItemType.Power, ShopItemType.Repair, ShopItemType.Radio, ShopItemType.JumpTargetTransponder, ShopItemType.TechAnalysis, ShopItemType.Torpedo, ShopItemType.MetalPlate, ShopItemType.AntiCapitalMissile, ShopItemType.RadiationControl);
        SelectButton(consumableButton);
    }

    private void SelectSpecialOffers()
    {
        // Starter kits always pass. Any other item needs a discount from Shop.FindItemDiscount and
        // must not be in the ship category. Example: a discounted weapon passes, a discounted ship
        // fails, and an undiscounted paint fails.
        this.SelectedFilter = delegate(ShipItem item) {
            ShopItemType type = item.ShopItemCard.ItemType;
            if (type == ShopItemType.StarterKit) return true;
            if (Shop.FindItemDiscount(item.CardGUID) == null) return false;
            bool isShip = (item.ShopItemCard.Category == ShopCategory.Ship);
            return isShip == false;
        };
        SelectButton(allButton);
    }

    private void SelectPaints()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.ShipPaint);
        SelectButton(paintButton);
    }

    private void SelectAvionics()
    {
        this.SelectedFilter = this.GetItemTypeFilter(ShopItemType.Avionics);
        SelectButton(avionicsButton);
    }

    /// <summary>
    /// Presses exactly the given button and releases every other one in the list.
    /// </summary>
    private void SelectButton(GUIShopCategoryButton button)
    {
        foreach (GUIShopCategoryButton icon in this.buttons)
        {
            icon.Button.IsPressed = (icon == button);
        }
    }

    /// <summary>
    /// Maps a category and item type onto the matching Select method. For example, (System, Hull)
    /// selects the hull button.
    /// </summary>
    public void SelectCategory(ShopCategory category, ShopItemType itemType)
    {
        switch (category)
        {
            case ShopCategory.None:
                {
                    // None leaves the current filter and pressed button as they are.
                    break;
                }
            case ShopCategory.Resource:
                {
                    this.SelectResources();
                    break;
                }
            case ShopCategory.Augment:
                {
                    this.SelectBooster();
                    break;
                }
            case ShopCategory.Consumable:
                {
                    this.SelectConsumables();
                    break;
                }
            case ShopCategory.System:
                {
                    // Inside the System category, item types not listed here also leave the
                    // selection unchanged.
                    switch (itemType)
                    {
                        case ShopItemType.Weapon:
                        // A missile given with the System category opens the weapons view, not
                        // consumables.
                        case ShopItemType.Missile:
                            {
                                this.SelectWeapons();
                                break;
                            }
                        case ShopItemType.Computer:
                            {
                                this.SelectComputer();
                                break;
                            }
                        case ShopItemType.Hull:
                            {
                                this.SelectHull();
                                break;
                            }
                        case ShopItemType.Engine:
                            {
                                this.SelectEngine();
                                break;
                            }
                        case ShopItemType.ShipPaint:
                            {
                                this.SelectPaints();
                                break;
                            }
                        case ShopItemType.Avionics:
                            {
                                this.SelectAvionics();
                                break;
                            }
                    }
                    break;
                }
            case ShopCategory.StarterKit:
            {
                // This presses the all button with the special-offers filter, whatever header
                // IsInShop last set.
                this.SelectSpecialOffers();
                break;
            }
        }
    }

    /// <summary>
    /// Calls with one item type bind to this overload rather than the params one; the type is
    /// captured by the returned delegate.
    /// </summary>
    private Predicate<ShipItem> GetItemTypeFilter(ShopItemType itemType)
    {
        return delegate(ShipItem item)
        {
            return item.ShopItemCard.ItemType == itemType;
        };
    }

    /// <summary>
    /// The predicate scans the captured array and returns true on the first match, so an empty
    /// array matches nothing.
    /// </summary>
    private Predicate<ShipItem> GetItemTypeFilter(params ShopItemType[] itemTypes)
    {
        return delegate(ShipItem item)
        {
            for (int i = 0; i < itemTypes.Length; i++)
            {
                if (item.ShopItemCard.ItemType == itemTypes[i])
                {
                    return true;
                }
            }

            return false;
        };
    }

    private Predicate<ShipItem> GetAllFilter()
    {
        return delegate(ShipItem item)
        {
            return true;
        };
    }
}
