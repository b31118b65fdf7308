/*
 * Shows a popup menu of the consumables a ship ability can use, built from a layout that holds a
 * scroll panel, a tree panel and a close button. Setting Ability gathers matching items from the
 * shop and the player's hold, merges entries for the same card, sorts them by name and groups them
 * under collapsible headers by their sorting attributes. Showing the panel takes input focus;
 * hiding it releases focus and clears the ability. A left click outside the panel hides it, and
 * MakeValidInScreenPosition places it above a given point while keeping it on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BsgoEditor.GUIEditor;
using Json;
using UnityEngine;

namespace Gui
{
    public class GuiConsumablePanel : GuiPanel
    {
        private const string mc_layout = "GUI/_NewGui/layout/SwitchAmmo/switch_ammo";

        private ShipAbility m_ability;
        private AtlasCache m_abilityIcon;
        private GuiScrollPanel m_scrollPanel;
        private GuiTreePanel m_treePanel;
        private GuiMenuItem m_defaultMenuItem;

        private List<GuiMenuItem> m_menuItemList = new List<GuiMenuItem>();

        private const float OFFSET_TO_SCREEN_BORDER = 10;

        /// <summary>
        /// The layout must contain a GuiScrollPanel whose scroll child is a GuiTreePanel, plus a
        /// GuiButton that closes the panel. m_defaultMenuItem, built around a 40x35 atlas icon, is
        /// the template that each consumable entry is copied from.
        /// </summary>
        public GuiConsumablePanel()
            : base(mc_layout)
        {
            m_abilityIcon = new AtlasCache(new float2(40, 35));
            m_defaultMenuItem = new GuiMenuItem(m_abilityIcon);

            m_scrollPanel = this.Find<GuiScrollPanel>();
            m_treePanel = m_scrollPanel.FindScrollChild<GuiTreePanel>();
            m_treePanel.Position = new Vector2(0f, 0f);

            var abilityMenuCloseButton = this.Find<GuiButton>();
            abilityMenuCloseButton.Pressed = () => this.IsRendered = false;

            this.RecalculateAbsCoords();
            this.IsRendered = false;

            WhenElementChanges = ElementHasChanged;
        }

        /// <summary>
        /// Base drawing is wrapped in a stencil on the panel's Rect; BeginStencil and EndStencil
        /// must stay paired around it.
        /// </summary>
        public override void Draw()
        {
            GuiElementBase.DrawElement.BeginStencil(this.Rect, true);
            base.Draw();
            GuiElementBase.DrawElement.EndStencil();
        }

        public override void OnShow()
        {
            base.OnShow();
            FeedbackProtocol.GetProtocol().ReportUiElementShown(FeedbackProtocol.UiElementId.ChangeAmmoMenu);
            Game.InputDispatcher.Focused = this;
        }

        /// <summary>
        /// Releases input focus only if this panel still holds it, so focus that has moved
        /// elsewhere is not cleared. Clearing m_ability means the next Ability assignment always
        /// rebuilds the menu instead of closing it.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();
            FeedbackProtocol.GetProtocol().ReportUiElementHidden(FeedbackProtocol.UiElementId.ChangeAmmoMenu);
            if(Game.InputDispatcher.Focused == this)
            {
                Game.InputDispatcher.Focused = null;
            }
            m_ability = null;
        }

        /// <summary>
        /// Installed as this panel's WhenElementChanges; it forwards the notification to each child
        /// that has its own handler.
        /// </summary>
        public void ElementHasChanged()
        {
            for(int i = 0; i < Children.Count; i++)
            {
                if(Children[i].WhenElementChanges != null)
                {
                    Children[i].WhenElementChanges();
                }
            }
        }

        /// <summary>
        /// Assigning null just stores null and leaves the tree as it was. Otherwise the tree is
        /// rebuilt. Entries without a consumable (the optional empty choice) go straight into the
        /// root. Each consumable entry is copied into one group per sorting attribute, so an item
        /// with attributes X and Y appears under both headers. Because the empty choice is added in
        /// the first loop, it ends up above all group headers.
        /// </summary>
        public ShipAbility Ability
        {
            get { return m_ability; }
            set
            {
                //if clicked on same button again just close menu
                if(m_ability != null && value != null && m_ability.card == value.card )
                {
                    IsRendered = false;
                    m_ability = null;
                    return;
                }

                m_ability = value;
                if(m_ability != null)
                {
                    m_menuItemList.Clear();
                    m_menuItemList = CreateMenuItemList();
                    m_treePanel.ClearSubPanels();

                    Dictionary<string, GuiTreePanel> sortedMenuItemsByType = new Dictionary<string, GuiTreePanel>();
                    GuiTreePanel treePanel;
                    foreach(var menuItem in this.m_menuItemList)
                    {
                        if(menuItem.Consumable == null)
                        {
                            m_treePanel.AddSubPanel(menuItem);
                            continue;
                        }
                        var attributes = menuItem.Consumable.Card.sortingAttributes;
                        // The root header is hidden as soon as any consumable entry exists. A list
                        // holding only the empty choice keeps the root's current setting.
                        m_treePanel.ShowHeaderInfo = false;
                        for(int i = 0; i < attributes.Length; ++i)
                        {
                            if(!sortedMenuItemsByType.TryGetValue((string)attributes[i], out treePanel))
                            {
                                treePanel = new GuiTreePanel(m_treePanel);
                                treePanel.HeaderLabel.Text = (string)attributes[i];
                                sortedMenuItemsByType.Add((string)attributes[i], treePanel);
                            }
                            treePanel.AddSubPanel(new GuiMenuItem(menuItem));
                        }
                    }

                    // Each group is appended closed and collapsible, after every ungrouped entry.
                    foreach(var header in sortedMenuItemsByType.Keys)
                    {
                        if(sortedMenuItemsByType.TryGetValue(header, out treePanel))
                        {
                            treePanel.ShowHeaderInfo = true;
                            treePanel.IsAlwaysOpen = false;
                            m_treePanel.ShowBackground = true;
                            treePanel.CurrentPanelState = GuiTreePanel.PanelState.Closed;
                            m_treePanel.AddSubPanel(treePanel);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("Setting the ability has failed");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps countable shop items when both cards are loaded, the consumable type matches, the
        /// item tier equals the ability's ConsumableTier and also equals either the ship tier or 0,
        /// and the item's effectType is not in the ability's blacklist. Example: a ship tier of 2
        /// and a ConsumableTier of 2 admit tier 2 items; tier 0 items pass only when ConsumableTier
        /// is 0.
        /// </summary>
        private ItemList GetItemList(byte tier)
        {
            return SpaceLevel.GetLevel().Shop.Filter(item =>
                {
                    if(item is ItemCountable)
                    {
                        ItemCountable sc = item as ItemCountable;

                        if(m_ability.card.IsLoaded && sc.Card.IsLoaded)
                        {
                            if(m_ability.card.ConsumableType == sc.Card.ConsumableType && m_ability.card.ConsumableTier == sc.Card.Tier)
                            {
                                if(sc.Card.Tier == tier || sc.Card.Tier == 0)
                                {
                                    if(!m_ability.card.effectTypeBlacklist.Any(effectType =>
                                        {
                                            return sc.Card.effectType == effectType;
                                        }))
                                    {
                                        // Matching shop items are changed in place: buying is
                                        // enabled and the count is reset to 0, so any count shown
                                        // later comes only from the hold, through
                                        // GetCountableItemList.
                                        sc.disableBuying = false;
                                        sc.Count = 0;
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    return false;
                });
        }

        /// <summary>
        /// Applies the same matching rules to Game.Me.Hold and marks each match as not buyable.
        /// </summary>
        private List<ItemCountable> GetHoldList(byte tier)
        {
            List<ItemCountable> holdList = new List<ItemCountable>();
            foreach(ShipItem shipItem in Game.Me.Hold)
            {
                if(shipItem is ItemCountable)
                {
                    ItemCountable consumable = shipItem as ItemCountable;
                    if(m_ability.card.IsLoaded && consumable.Card.IsLoaded && m_ability.card.ConsumableType == consumable.Card.ConsumableType && m_ability.card.ConsumableTier == consumable.Card.Tier)
                    {
                        if(consumable.Card.Tier == tier || consumable.Card.Tier == 0)
                        {
                            if(!m_ability.card.effectTypeBlacklist.Any(effectType =>
                                {
                                    return consumable.Card.effectType == effectType;
                                }))
                            {
                                consumable.disableBuying = true;
                                holdList.Add(shipItem as ItemCountable);
                            }
                        }
                    }
                }
            }
            return holdList;
        }

        /// <summary>
        /// Example: shop items A and B with hold items A(5) and C(3) give A(5), B(0), C(3). A and B
        /// stay buyable because they come from the shop, while C keeps the not-buyable mark set by
        /// GetHoldList.
        /// </summary>
        private List<ItemCountable> GetCountableItemList(ItemList shopList, byte tier)
        {
            List<ItemCountable> holdList = GetHoldList(tier);
            List<ItemCountable> resultList = new List<ItemCountable>();
            foreach(ShipItem shipItem in shopList)
            {
                if(shipItem is ItemCountable)
                {
                    ItemCountable consumable = shipItem as ItemCountable;
                    //don't show the same countableItem two times: once from hold (count > 0) and once from shop
                    //take over the count of the hold item
                    //remove the hold item
                    for(int i = 0; i < holdList.Count; i++)
                    {
                        if(consumable.ItemGUICard.CardGUID == holdList[i].ItemGUICard.CardGUID)
                        {
                            consumable.Count = holdList[i].Count;
                            holdList.RemoveAt(i);
                            break;
                        }
                    }
                    resultList.Add(consumable);
                }
            }
            //add the unshowed holdlist items
            for(int i = 0; i < holdList.Count; i++)
            {
                resultList.Add(holdList[i]);
            }
            return resultList;
        }

        /// <summary>
        /// Requires m_ability to be set. Uses the active ship's tier, sorts entries by GUI card
        /// name, and builds each menu item as a copy of m_defaultMenuItem before filling it with
        /// SetData. For an Optional ability, one extra item with a null consumable is appended,
        /// built from the shared icon instead of the template.
        /// </summary>
        private List<GuiMenuItem> CreateMenuItemList()
        {
            byte tier = Game.Me.ActiveShip.Card.Tier;
            ItemList list = GetItemList(tier);
            List<ItemCountable> countableItemList = GetCountableItemList(list, tier);
            countableItemList.Sort(CompairItems);
            List<GuiMenuItem> result = new List<GuiMenuItem>();
            for(int x = 0; x < countableItemList.Count; x++)
            {
                GuiMenuItem item = new GuiMenuItem(m_defaultMenuItem);
                item.SetData(m_ability, countableItemList[x]);
                result.Add(item);
            }

            if(m_ability.card.ConsumableOption == ShipConsumableOption.Optional)
            {
                GuiMenuItem item = new GuiMenuItem(m_abilityIcon);
                item.SetData(m_ability, null);
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Orders entries by display name with string.Compare, which is culture-sensitive and sorts
        /// null before any string.
        /// </summary>
        int CompairItems(ItemCountable item1, ItemCountable item2)
        {
            return string.Compare(item1.Card.GUICard.Name, item2.Card.GUICard.Name);
        }

        /// <summary>
        /// A left click outside the panel hides it and returns false, reporting the click as
        /// unhandled. Other buttons clicked outside fall through to the HandleMouseInput check, and
        /// the base handler runs only when HandleMouseInput is set.
        /// </summary>
        public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
        {
            if(mouseKey == KeyCode.Mouse0 && !Contains(mousePosition))
            {
                IsRendered = false;
                return false;
            }

            if(!HandleMouseInput) return false;
            return base.OnMouseDown(mousePosition, mouseKey);
        }

        public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
        {
            if(!HandleMouseInput) return false;

            return base.OnMouseUp(mousePosition, mouseKey);
        }

        public void MakeValidInScreenPosition(Vector2 position)
        {
            //position the element on the right hand side of the desired position
            PositionX = position.x;
            // The panel's padded height sits above position.y; each axis is then clamped between
            // the leading padding and the screen size minus the padded size. Example: on a
            // 1024-wide screen, a panel 300 wide with padding requested at x 900 moves to 724. A
            // point at y 100 with a padded height of 250 gives -150, which is raised to
            // ElementPadding.Top.
            PositionY = position.y - ElementWithPaddingSizeY;

            if(PositionX < ElementPadding.Left)
            {
                PositionX = ElementPadding.Left;
            }
            else if(PositionX > (Screen.width) - ElementWithPaddingSizeX)
            {
                PositionX = (Screen.width) - ElementWithPaddingSizeX;
            }

            if(PositionY < ElementPadding.Top)
            {
                PositionY = ElementPadding.Top;
            }
            else if(PositionY > (Screen.height) - ElementWithPaddingSizeY)
            {
                PositionY = (Screen.height) - ElementWithPaddingSizeY;
            }

            // Fires ElementHasChanged after the move so the children can refresh.
            if(WhenElementChanges != null)
            {
                WhenElementChanges();
            }
        }
    }
}
