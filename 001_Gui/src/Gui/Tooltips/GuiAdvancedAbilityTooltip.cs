/*
 * Extends the card tooltip with a primary-stat label and a panel of stat rows for a ship ability's
 * system. SetItem fills the inherited header and type row, then the primary stat, then the stat
 * rows, and it remembers the ability's slot. Update watches that slot's UpdatedStats flag and
 * rebuilds the stats when the flag is set. SetValues clears the flag again, so each change
 * triggers one rebuild. The layout override puts the value panel under the type icon before the
 * base layout runs, and the description follows below the value panel.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

namespace Gui.Tooltips
{
    public class GuiAdvancedAbilityTooltip : GuiAdvancedCardTooltip
    {
        private readonly GuiLabel primaryStatLabel;
        private readonly GuiAdvancedValuePanel valuePanel;
        private ShipSlot slot;

        public GuiAdvancedAbilityTooltip(ShipAbility ability, GUICard card)
        {
            primaryStatLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
            primaryStatLabel.FontSize = 20;
            primaryStatLabel.Style.richText = true;
            // The label sits 166 px from the left edge, to the right of the type label.
            // SetPrimaryStat narrows the type label to make room for it.
            AddChild(primaryStatLabel, Align.UpLeft, new Vector2(166f, 0f));

            valuePanel = new GuiAdvancedValuePanel();
            AddChild(valuePanel, Align.UpCenter);
            AddChild(new Timer(0.5f));
            SetItem(ability, card);
        }

        public void SetItem(ShipAbility ability, GUICard card)
        {
            // A null card or ability returns without changes, and the tooltip keeps whatever it
            // showed before.
            if (card == null || ability == null)
            {
                return;
            }

            // The width is reset to 200 on every call because SetPrimaryStat narrows it to 100
            // when a primary stat is shown. Without the reset, that narrowing would persist for
            // items that have no primary stat.
            systemTypeLabel.SizeX = 200f;
            SetGuiCard(card);
            SetGameItem(ability.slot.System);
            SetPrimaryStat(ability.slot.System);
            // slot has to be assigned before SetValues, because SetValues clears
            // slot.UpdatedStats.
            slot = ability.slot;
            SetValues(ability);

            systemTypeLabel.PositionY = systemTypeIcon.TopLeftCornerWithPadding.y;

            // The level label is placed 12 px below the top of the type label rather than on the
            // same row.
            itemLevelLabel.PositionY = systemTypeLabel.PositionY + 12f;

            ResizePanelToFitChildren();
        }

        private void SetPrimaryStat(ShipSystem shipSystem)
        {
            if (SystemsStatsGenerator.HasPrimaryStat(shipSystem))
            {
                primaryStatLabel.Text = SystemsStatsGenerator.GetPrimaryStatString(shipSystem, true);
                primaryStatLabel.PositionY = systemTypeIcon.PositionY + 4f;
                systemTypeLabel.SizeX = 100f;
                primaryStatLabel.IsRendered = true;
            }
            else
            {
                primaryStatLabel.IsRendered = false;
            }
        }

        private void SetValues(ShipAbility ability)
        {
            valuePanel.Clear();
            ShipSystem shipSystem = ability.slot.System;
            // Each entry returned for the system and its card's NextCard becomes one name/value
            // row.
            List<SystemsStatsGenerator.StatInfoDesc> statInfoDesc = SystemsStatsGenerator.GenerateDescriptions(shipSystem, shipSystem.Card.NextCard, true);

            for (int i = 0; i < statInfoDesc.Count; i++)
            {
                valuePanel.AddEntry(statInfoDesc[i].Name, statInfoDesc[i].StatFormatedValue);
            }

            // The panel is hidden when there are no rows, and also for paint slots even when rows
            // exist.
            valuePanel.IsRendered = (statInfoDesc.Count > 0) && (shipSystem.Card.SlotType != ShipSlotType.ship_paint);
            // Clearing the flag stops Update from rebuilding the rows every frame until the slot
            // reports new stats.
            slot.UpdatedStats = false;
        }

        private void SetValuesOld(ShipAbility ability)
        {
            if (ability.GetPPCostPerSecond() > 0)
            {
                string format = BsgoLocalization.Get("bgo.statsdescription.pp_per_sec.valueformat");
                valuePanel.AddEntry(
                    "%$bgo.statsdescription.pp_per_sec.name%", string.Format(format, ability.GetPPCostPerSecond()));
            }
            else
            {
                valuePanel.AddEntry(
                    "%$bgo.statsdescription.powerpointcost.name%", string.Format("{0:0.00}", ability.GetAbilityPPcost()));
            }
            valuePanel.AddEntry(
                "%$bgo.statsdescription.cooldown.name%",
                string.Format("{0:0.00}", ability.GetAbilityCooldown()) + " %$bgo.common.second%");
            valuePanel.AddEntry(
                "%$bgo.statsdescription.minrange.name%", string.Format("{0:0.00}", ability.GetAbilityMinRange()));
            valuePanel.AddEntry(
                "%$bgo.statsdescription.maxrange.name%", string.Format("{0:0.00}", ability.GetAbilityMaxRange()));
        }

        public override void Update()
        {
            base.Update();

            // slot stays null until a SetItem call succeeds, so Update does nothing before then.
            if (slot != null && slot.UpdatedStats)
            {
                SetPrimaryStat(slot.System);
                // The rebuild reads the ability from the slot rather than the one originally
                // passed in, so it reflects the slot's current ability.
                SetValues(slot.Ability);
                ResizePanelToFitChildren();
            }
        }

        public override void ResizePanelToFitChildren()
        {
            // The value panel is positioned before the base layout runs, because the base reads
            // GetDescriptionYPosition, which here depends on this panel's bottom edge.
            valuePanel.PositionY = systemTypeIcon.BottomRightCornerWithPadding.y;

            base.ResizePanelToFitChildren();

            // The panel is stretched after the base layout has set SizeX, leaving
            // DistanceFromBorder (15 px) on each side.
            valuePanel.SizeX = SizeX - 2 * DistanceFromBorder;
           
        }

        protected override float GetDescriptionYPosition()
        {
            return valuePanel.BottomRightCornerWithPadding.y;
        }
    }
}
