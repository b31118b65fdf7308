/*
 * Extends the card tooltip for ships with a class-tier line, a ship stat panel, requirements and a
 * buy or sell cost. SetShip fills the shared card parts and hides the description panel. It then
 * puts the class label under the icon, lists the stats, fills requirements and cost, and resizes.
 * OnCustomLayout stacks requirements and cost below the description panel and takes the tooltip
 * height from the cost panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExchangeType = Gui.GameItem.GuiCostPanel.ExchangeType;

namespace Gui.Tooltips
{
	public class GuiAdvancedShipTooltip : GuiAdvancedCardTooltip
	{
		private readonly GuiAdvancedValuePanel			valuePanel;
		private readonly GuiLabel 						classRestrictionLabel;
		private readonly GuiAdvancedCostPanel			costPanel;
		private readonly GuiAdvancedRequirementsPanel	requirementsPanel;
		
		public GuiAdvancedShipTooltip()
		{
			classRestrictionLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
			classRestrictionLabel.FontSize = 16;
			AddChild(classRestrictionLabel, Align.UpLeft, new Vector2(12, 0));

			valuePanel = new GuiAdvancedValuePanel();
			valuePanel.FontSize = 13;
			AddChild(valuePanel, Align.UpCenter);

			costPanel = new GuiAdvancedCostPanel();
			AddChild(costPanel, Align.UpLeft, new Vector2(12, 0));

			requirementsPanel = new GuiAdvancedRequirementsPanel();
			AddChild(requirementsPanel, Align.UpCenter);
		}
		
		public void SetShip(ShipCard ship, ShopInventoryContainer containerType = ShopInventoryContainer.player)
		{
		    if (ship == null)
		    {
		        UnityEngine.Debug.LogError("Ship is null");
		        return;
		    }

		    // A player container shows the buy price; any other container shows the sell price.
		    ExchangeType type = containerType == ShopInventoryContainer.player ? ExchangeType.BUY : ExchangeType.SELL;
			
			SetGuiCard(ship.ItemGUICard);

			// Clears the previous ship's stats before SetValues adds new entries.
			valuePanel.Clear();
			SetGameItem(ship);

			descriptionPanel.IsRendered = false;

			// Builds the localization key from the tier number, then puts the localized tier into
			// the class sentence.
			string localizedTier = BsgoLocalization.Get("%$bgo.common.ship_class_tier_" + ship.Tier + "%");
			string shipClassText = BsgoLocalization.Get("%$bgo.shop_tooltip.ship_class%", localizedTier);
			classRestrictionLabel.Text = shipClassText.ToUpper();
			// The class label sits 6 below the icon, with the item level on the same row; the
			// system type icon and label follow beneath it.
			classRestrictionLabel.PositionY = itemIcon.BottomRightCornerWithPadding.y + 6;
			itemLevelLabel.PositionY        = classRestrictionLabel.PositionY;

			systemTypeIcon.PositionY  = classRestrictionLabel.BottomRightCornerWithPadding.y;
			systemTypeLabel.PositionY = systemTypeIcon.TopLeftCornerWithPadding.y + 12.0f;

            SetValues(ship);
			requirementsPanel.SetItem(ship);

			costPanel.SetItem(ship.ShopItemCard, type);
            
			ResizePanelToFitChildren();

			CheckForSale(ship.ItemGUICard.CardGUID);
		}

		public override void ResizePanelToFitChildren()
		{
			// The value panel must be placed under the type icon before the base resize measures
			// the children; the widths come afterwards from the resized width, leaving 10 on each
			// side.
			valuePanel.PositionY = systemTypeIcon.BottomRightCornerWithPadding.y;
			base.ResizePanelToFitChildren();

			valuePanel.SizeX        = SizeX - 20;
			requirementsPanel.SizeX = SizeX - 20;

			// Inner background height runs from the icon's bottom to the cost panel's bottom, less
			// 6.
			innerBackground.SizeY = costPanel.BottomRightCornerWithPadding.y - itemIcon.BottomRightCornerWithPadding.y - 6;
		}

		protected override void OnCustomLayout()
		{
			requirementsPanel.PositionY = this.descriptionPanel.BottomRightCornerWithPadding.y;
			costPanel.PositionY = requirementsPanel.BottomRightCornerWithPadding.y + 3f;

			// The tooltip ends 6 below the cost panel.
			SizeY = costPanel.BottomRightCornerWithPadding.y + 6;
		}
        
		protected override float GetDescriptionYPosition()
		{
		    return valuePanel.BottomRightCornerWithPadding.y;
		}

		private void SetValues(ShipCard ship)
		{
			List<Tuple<string, float>>  shipStats = ship.Stats.ToPrintableList();

			foreach(Tuple<string, float> stat in shipStats)
			{
				string  statName =  stat.First;
				float   statValue = stat.Second;

				valuePanel.AddEntry(statName, statValue.ToString());
			}

			// A ship with no printable stats hides the value panel.
			valuePanel.IsRendered = shipStats.Count > 0;
		}	
	}
}
