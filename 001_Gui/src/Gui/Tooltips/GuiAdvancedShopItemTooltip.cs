/*
 * Extends the card tooltip for shop items and adds rows for ship systems: class tier, a large
 * primary stat, control type, durability, a stat list and a notice about viewing max-level values.
 * SetShopItem decides from the item's type and slot which rows are shown, fills them and resizes.
 * Max-level values are found by briefly swapping the system's Card for its max-level card and then
 * restoring it. Update watches the Shift keys. ShowMaxLevelValues switches the shown texts between
 * current and max-level values, using the item and strings cached by the last SetShopItem call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExchangeType = Gui.GameItem.GuiCostPanel.ExchangeType;

namespace Gui.Tooltips
{
    public class GuiAdvancedShopItemTooltip : GuiAdvancedCardTooltip
    {
        private readonly GuiAdvancedValuePanel m_valuePanel;
        private readonly GuiLabel              m_classRestrictionLabel;
        private readonly GuiLabel              m_primaryStatLabel;
        private readonly GuiAdvancedCostPanel  m_costPanel;
        private readonly GuiAdvancedRequirementsPanel m_requirementsPanel;
        private readonly GuiLabel m_controlTypeLabel;
        private readonly GuiLabel m_durabilityLabel;
        private readonly GuiLabel m_maxLevelNoticeLabel;

        /// <summary>
        /// Primary stat text for the current level; written back to the label when Shift is
        /// released.
        /// </summary>
        private string m_primaryStatCurrent;
        /// <summary>
        /// Primary stat text at max level. It is empty for paint or a system already at max level,
        /// and then no grey max value is appended and the control type label is not toggled.
        /// </summary>
        private string m_primaryStatMax;

        /// <summary>
        /// Last item shown. SetShopItem uses it to skip repeats, and ShowMaxLevelValues uses it to
        /// reach the ShipSystem.
        /// </summary>
        private GameItemCard m_lastItem;


        public GuiAdvancedShopItemTooltip()
        {
            m_classRestrictionLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
            m_classRestrictionLabel.FontSize = 16;
            AddChild(m_classRestrictionLabel, Align.UpLeft, new Vector2(18, 0));

            m_primaryStatLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
            m_primaryStatLabel.FontSize = 20;
            // Rich text lets the grey color tag added by ShowMaxLevelValues render.
            m_primaryStatLabel.NormalColor = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
			m_primaryStatLabel.Style.richText = true;
            AddChild(m_primaryStatLabel, Align.UpLeft, new Vector2(172, 0));

            m_valuePanel = new GuiAdvancedValuePanel();
            AddChild(m_valuePanel, Align.UpCenter);

            m_costPanel = new GuiAdvancedCostPanel();
            AddChild(m_costPanel, Align.UpLeft, new Vector2(18, 0));

            m_requirementsPanel = new GuiAdvancedRequirementsPanel();
            AddChild(m_requirementsPanel, Align.UpCenter);

            m_controlTypeLabel = new GuiLabel(Options.fontEurostileTRegCon);
            m_controlTypeLabel.WordWrap = false;
            m_controlTypeLabel.FontSize = 16;
            m_controlTypeLabel.NormalColor = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_UPGRADABLE);
            AddChild(m_controlTypeLabel, Align.UpRight, new Vector2(-18, 6));

            m_durabilityLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
            m_durabilityLabel.FontSize = 16;
            AddChild(m_durabilityLabel, Align.UpRight, new Vector2(-18, 0));

            m_maxLevelNoticeLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
            m_maxLevelNoticeLabel.FontSize = 15;
            m_maxLevelNoticeLabel.Style.richText = true;
            m_maxLevelNoticeLabel.Text = BsgoLocalization.Get("bgo.shop_tooltip.show_max_level_values").ToUpper();
            AddChild(m_maxLevelNoticeLabel, Align.UpRight, new Vector2(-18, 0));
        }

        /// <summary>
        /// Returns early on a null item, or on the same item unless resetItem forces a rebuild.
        /// </summary>
        public void SetShopItem(GameItemCard item, ShopInventoryContainer containerType = ShopInventoryContainer.player, bool condensedVersion = false, bool resetItem = false, bool isSlotItem = false)
        {
            if (item == null)
            {
                return;
            }
            if (item == m_lastItem && !resetItem)
            {
                return;
            }
            // Buy only for an item in the player's container that is not a slot item; otherwise
            // sell. Example: a player-container item with isSlotItem true shows the sell price.
            ExchangeType type = containerType == ShopInventoryContainer.player && !isSlotItem ? ExchangeType.BUY : ExchangeType.SELL;

            // Resets the type label width to 200; SetPrimaryStat narrows it to 100 when a primary
            // stat is shown.
            systemTypeLabel.SizeX = 200;
            SetGuiCard(item.ItemGUICard);
            ShipSystem ss = item as ShipSystem;
            m_valuePanel.Clear();
            // Paint systems keep the class and requirement rows but hide stats, durability,
            // primary stat, notice and control type; items that are not ship systems hide all of
            // these rows.
            bool showStats = ss != null && ss.Card.SlotType != ShipSlotType.ship_paint;
            m_valuePanel.IsRendered = showStats;
            m_classRestrictionLabel.IsRendered = ss != null;
            m_durabilityLabel.IsRendered = showStats;
            m_requirementsPanel.IsRendered = ss != null;
            m_primaryStatLabel.IsRendered = showStats;
            m_maxLevelNoticeLabel.IsRendered = showStats;
            m_controlTypeLabel.IsRendered = showStats;

            SetGameItem(item);

            // The system rows are filled only for a loaded card.
            if (ss != null && ss.Card != null && ss.Card.IsLoaded)
            {
                string localizedType = BsgoLocalization.Get("%$bgo.common.ship_class_tier_" + ss.Card.Tier + "%");
                string shipClassText = BsgoLocalization.Get("%$bgo.shop_tooltip.ship_class%", localizedType);
                m_classRestrictionLabel.Text = shipClassText.ToUpper();
                // Class label 6 below the icon, with the item level on the same row; the type icon
                // and label go under it.
                m_classRestrictionLabel.PositionY = itemIcon.BottomRightCornerWithPadding.y + 6;
                itemLevelLabel.PositionY = m_classRestrictionLabel.PositionY;

                systemTypeIcon.PositionY = m_classRestrictionLabel.BottomRightCornerWithPadding.y;
                systemTypeLabel.PositionY = systemTypeIcon.TopLeftCornerWithPadding.y;
                
                SetPrimaryStat(ss);

                m_controlTypeLabel.Text = "[" + GetControlTypeText(ss).ToUpper() + "]";
                m_controlTypeLabel.PositionY = systemTypeIcon.PositionY + 6;
                
                SetValues(ss);
                // The notice is shown only when the system has a higher level to preview.
                m_maxLevelNoticeLabel.IsRendered = showStats && ss.Card.Level < ss.Card.MaxLevel;
                ss.IsLoaded.AddHandler(() => m_requirementsPanel.SetItem(ss));
                ss.IsLoaded.Set();

                SystemsStatsGenerator.StatInfoDesc infoDesc = SystemsStatsGenerator.GetDurabilityDescription(ss);
                m_durabilityLabel.Text = infoDesc.Name + ": " + infoDesc.StatFormatedValue;
                // Durability of 1 or less hides the durability row, even when showStats is true.
                m_durabilityLabel.IsRendered = ss.Card.Durability > 1f;
            }

            // Quality is passed only when selling a ship system; every other case uses 1.
            float quality = 1.0f;
            if (type == ExchangeType.SELL && item is ShipSystem)
            {
                quality = (item as ShipSystem).Quality;
            }
            m_costPanel.SetItem(item.ShopItemCard, type, quality);
            // The notice goes directly under the cost panel.
            m_maxLevelNoticeLabel.PositionY = m_costPanel.BottomRightCornerWithPadding.y;

            ResizePanelToFitChildren();

            CheckForSale(item.ItemGUICard.CardGUID);
            // Stored last; a later call with the same item returns early unless resetItem is set.
            m_lastItem = item;
        }

        /// <summary>
        /// Fills the primary stat label and caches the current and max-level strings for the Shift
        /// toggle; a system without a primary stat hides the label.
        /// </summary>
        private void SetPrimaryStat(ShipSystem shipSystem)
        {
            if(SystemsStatsGenerator.HasPrimaryStat(shipSystem))
            {
                m_primaryStatCurrent = SystemsStatsGenerator.GetPrimaryStatString(shipSystem);

                // get max lvl primary stat
                if (shipSystem.Card.SlotType != ShipSlotType.ship_paint && shipSystem.Card.Level < shipSystem.Card.MaxLevel)
                {
                    ShipSystemCard currentCard = shipSystem.Card;
                    // Swaps in the max-level card only to format the stat. The current card must
                    // be restored straight afterwards, or the item would keep the max-level card.
                    ShipSystemCard maxLevelCard = shipSystem.GetMaxLevelCard();

                    shipSystem.Card = maxLevelCard;
                    m_primaryStatMax = SystemsStatsGenerator.GetPrimaryStatString(shipSystem);
                    shipSystem.Card = currentCard;
                }
                else
                {
                    m_primaryStatMax = string.Empty;
                }

                m_primaryStatLabel.Text = m_primaryStatCurrent;
                m_primaryStatLabel.PositionY = systemTypeIcon.PositionY + 4;
                // Narrows the type label while a primary stat shares its row.
                systemTypeLabel.SizeX = 100;
                m_primaryStatLabel.IsRendered = true;
            }
            else
            {
                m_primaryStatLabel.IsRendered = false;
            }
        }
        /// <summary>
        /// Takes the control type from the first ability card: Auto gives toggle, otherwise active;
        /// a system with no ability cards is passive. Returns the localized text.
        /// </summary>
        private string GetControlTypeText(ShipSystem shipSystem)
        {
            string controlTypeTag;
            if (shipSystem.Card.AbilityCards.Length > 0)
            {
                controlTypeTag = shipSystem.Card.AbilityCards[0].Auto ? "%$bgo.shop_tooltip.toggle%" : "%$bgo.shop_tooltip.active%";
            }
            else
            {
                controlTypeTag = "%$bgo.shop_tooltip.passive%";
            }
            return BsgoLocalization.Get(controlTypeTag);
        }
        /// <summary>
        /// Builds current-level descriptions compared against the next card, plus max-level
        /// descriptions from a temporary card swap. Upgradeable stats get the upgrade color, an
        /// icon and their max-level value; the rest are white, with no icon.
        /// </summary>
        private void SetValues(ShipSystem shipSystem)
        {
            List<SystemsStatsGenerator.StatInfoDesc>    shipStats = SystemsStatsGenerator.GenerateDescriptions(shipSystem, shipSystem.Card.NextCard, false);
            ShipSystemCard currentCard = shipSystem.Card;
            ShipSystemCard maxLevelCard = shipSystem.GetMaxLevelCard();
            shipSystem.Card = maxLevelCard;
            List<SystemsStatsGenerator.StatInfoDesc>    maxLevelShipStats = SystemsStatsGenerator.GenerateDescriptions(shipSystem) ;
            shipSystem.Card = currentCard;

            // maxLevelShipStats is read with the same index, so both lists must list the stats in
            // the same order and number.
            for (int i = 0; i < shipStats.Count; i++)
            {
                Color color = shipStats[i].Upgradeable ? ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_UPGRADABLE) : Color.white;
                Texture2D texture = shipStats[i].Upgradeable ? Resources.Load<Texture2D>("GUI/Tooltips/upgrade") : null;
                
                if (shipStats[i].Upgradeable)
                {
                    m_valuePanel.AddEntry(texture, shipStats[i].Name, shipStats[i].StatFormatedValue, color, maxLevelShipStats[i].StatFormatedValue);
                }
                else
                {
                    m_valuePanel.AddEntry(texture, shipStats[i].Name, shipStats[i].StatFormatedValue, color);
                }
            }

            m_valuePanel.IsRendered = shipStats.Count > 0 && shipSystem.Card.SlotType != ShipSlotType.ship_paint;
        }

        /// <summary>
        /// A Shift press shows max-level values only while the notice is visible; a Shift release
        /// always goes back to current values.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if ((Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) && m_maxLevelNoticeLabel.IsRendered)
            {
                ShowMaxLevelValues(true);
            }
            else if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            {
                ShowMaxLevelValues(false);
            }
        }

        /// <summary>
        /// Switches the value panel, primary stat and durability between current and max-level
        /// values. Example: current "50" and max "80" with show true give "50
        /// &lt;color=grey&gt;80&lt;/color&gt;", which the rich-text label draws with 80 in grey.
        /// </summary>
        private void ShowMaxLevelValues(bool show)
        {
            m_valuePanel.ShowMaxLevelValues(show);
            if (show && !string.IsNullOrEmpty(m_primaryStatMax))
            {
                m_primaryStatLabel.Text = m_primaryStatCurrent + "   <color=grey>" + m_primaryStatMax + "</color>";
            }
            else
            {
                m_primaryStatLabel.Text = m_primaryStatCurrent;
            }
            ShipSystem ss = m_lastItem as ShipSystem;
            if (show && ss != null)
            {
                // Max durability comes straight from the max card and is shown in grey; the
                // current value uses the formatted description in white.
                ShipSystemCard maxCard = ss.GetMaxLevelCard();
                SystemsStatsGenerator.StatInfoDesc infoDesc = SystemsStatsGenerator.GetDurabilityDescription(ss);
                m_durabilityLabel.Text = infoDesc.Name + ": " + maxCard.Durability;
                m_durabilityLabel.NormalColor = Color.grey;
            }
            else if (ss != null)
            {
                SystemsStatsGenerator.StatInfoDesc infoDesc = SystemsStatsGenerator.GetDurabilityDescription(ss);
                m_durabilityLabel.Text = infoDesc.Name + ": " + infoDesc.StatFormatedValue;
                m_durabilityLabel.NormalColor = Color.white;
            }
            // The control type label is hidden while max values are shown, but only when a max
            // primary stat exists.
            if (!string.IsNullOrEmpty(m_primaryStatMax))
            {
                m_controlTypeLabel.IsRendered = !show;
            }
        }

        /// <summary>
        /// Puts the value panel 2 below the type icon before the base resize, then sets the value
        /// and requirement panels to the resized width less DistanceFromBorder on each side.
        /// </summary>
        public override void ResizePanelToFitChildren()
        {
            m_valuePanel.PositionY = systemTypeIcon.BottomRightCornerWithPadding.y + 2;
            base.ResizePanelToFitChildren();
            m_valuePanel.SizeX = SizeX - 2 * DistanceFromBorder;
            m_requirementsPanel.SizeX = SizeX - 2 * DistanceFromBorder;
            // Bottom for the inner background: the cost panel if shown, else durability, else 8
            // below the requirements. The height is measured from the icon's bottom, less 6.
            float y = m_requirementsPanel.BottomRightCornerWithPadding.y + 8;
            if (m_costPanel.IsRendered)
            {
                y = m_costPanel.BottomRightCornerWithPadding.y;
            }
            else if (m_durabilityLabel.IsRendered)
            {
                y = m_durabilityLabel.BottomRightCornerWithPadding.y;
            }
            innerBackground.SizeY = y - itemIcon.BottomRightCornerWithPadding.y - 6;
        }

        /// <summary>
        /// Stacks the requirements under the description and the cost 3 below them, with durability
        /// on the same row as the cost. The notice goes under the cost panel, or under durability
        /// if the cost panel is hidden, and the height ends 6 below MaxY.
        /// </summary>
        protected override void OnCustomLayout()
        {
            m_requirementsPanel.PositionY = this.descriptionPanel.BottomRightCornerWithPadding.y;
            m_costPanel.PositionY = m_requirementsPanel.BottomRightCornerWithPadding.y + 3f;
            m_durabilityLabel.PositionY = m_costPanel.PositionY;
            m_maxLevelNoticeLabel.PositionY = m_costPanel.IsRendered ? m_costPanel.BottomRightCornerWithPadding.y : m_durabilityLabel.BottomRightCornerWithPadding.y;
            SizeY = MaxY + 6;
        }

        /// <summary>
        /// Lowest bottom edge, checked in this order: notice, cost, durability, otherwise 8 below
        /// the requirements. Example: notice hidden and cost shown with bottom 300 gives 300, so
        /// SizeY becomes 306.
        /// </summary>
        private float MaxY
        {
            get
            {
                float y = m_requirementsPanel.BottomRightCornerWithPadding.y + 8;
                if (m_maxLevelNoticeLabel.IsRendered)
                {
                    y = m_maxLevelNoticeLabel.BottomRightCornerWithPadding.y;
                }
                else if (m_costPanel.IsRendered)
                {
                    y = m_costPanel.BottomRightCornerWithPadding.y;
                }
                else if (m_durabilityLabel.IsRendered)
                {
                    y = m_durabilityLabel.BottomRightCornerWithPadding.y;
                }
                return y;
            }
        }

        protected override float GetDescriptionYPosition()
        {
            // The description goes under the stat list when that is shown, otherwise where the
            // base places it.
            return m_valuePanel.IsRendered ? m_valuePanel.BottomRightCornerWithPadding.y : base.GetDescriptionYPosition();
        }

        /// <summary>
        /// Shows the card's short description.
        /// </summary>
        protected override string GetDescriptionText(GUICard guiCard)
        {
            return guiCard.ShortDescription;
        }
    }
}
