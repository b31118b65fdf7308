/*
 * Lists what an item needs before it can be used: a specific ship, a ship class tier or a player
 * level. Each unmet value is colored with the negative text color, and an exclamation icon is
 * added when any requirement is unmet. Every SetItem overload begins with Clear, which rebuilds
 * the children from the background and header created once in the constructor. It then stacks rows
 * downward with a local y cursor and resizes to fit.
 */
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedRequirementsPanel : GuiPanel
	{
		private readonly GuiLabel headerLabel;
		private const int PADDING = 6;
		private readonly GuiImage requirementsNotMetIcon;
		
		public GuiAdvancedRequirementsPanel()
		{
      
			BackgroundImage = new GuiImage("GUI/Tooltips/BG_box_values");
			BackgroundImage.IgnoreOnLayout = true;
			BackgroundImage.NineSliceEdge = new GuiElementPadding(16, 16, 16, 16);

			headerLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
			headerLabel.FontSize = 16;
			headerLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.requirements%").ToUpper();

			requirementsNotMetIcon = new GuiImage("GUI/Tooltips/exclamation_mark");
		}

		/// <summary>
		/// RemoveAll also removes the reused background and header, so they are re-added first on
		/// every rebuild.
		/// </summary>
		private void Clear()
		{
			RemoveAll();
			AddChild(BackgroundImage, Align.UpCenter);
			AddChild(headerLabel, Align.UpLeft, new Vector2(PADDING, PADDING));
		}

		private void ShowRequirementNotMet(bool anyRequirementNotMet)
		{
			if(anyRequirementNotMet)
			{
				// The icon is centered vertically, 40 units in from the right edge.
				AddChild(requirementsNotMetIcon, Align.MiddleRight, new Vector2(-40, 0));
			}
		}

		public void SetItem(ShipSystem shipSystem)
		{
			Clear();

			// Rows start 4 units above the header's padded bottom, and each row is placed 8 units
			// below the cursor.
			float y = headerLabel.BottomRightCornerWithPadding.y - 4;
			bool anyRequirementNotMet = false;

			bool hasPaintCard = shipSystem.PaintCard != null;

			// Exactly one of three branches runs: a paint card names its single ship, otherwise 1
			// to 4 ship restrictions list ship names, otherwise the class tier is shown.
			if (hasPaintCard)
			{
				GuiLabel shipRestrictionsLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				shipRestrictionsLabel.FontSize = 16;
				shipRestrictionsLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.required_ship%") + ":";
				AddChild(shipRestrictionsLabel, Align.UpLeft, new Vector2(PADDING, y + 8));

				GuiLabel shipRestrictionsValueLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				shipRestrictionsValueLabel.FontSize = 16;
				shipRestrictionsValueLabel.Text = shipSystem.PaintCard.shipCard.ItemGUICard.Name;
				shipRestrictionsValueLabel.WordWrap = true;
				AddChild(shipRestrictionsValueLabel, Align.UpLeft, new Vector2(shipRestrictionsLabel.BottomRightCornerWithPadding.x, y + 8));

				// Met only when the paint's ship has the same hangar ID as the active ship.
				bool canUsePaint = shipSystem.PaintCard.shipCard.HangarID == Game.Me.ActiveShip.Card.HangarID;
				anyRequirementNotMet |= !canUsePaint;
				shipRestrictionsValueLabel.NormalColor = canUsePaint ? Color.white : ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_NEGATIVE);
				y += shipRestrictionsValueLabel.SizeY;

			}
			


			// Zero restrictions, or five or more, fall through to the tier branch below.
			if (shipSystem.Card.ShipObjectKeyRestrictions.Count > 0 && shipSystem.Card.ShipObjectKeyRestrictions.Count < 5 && !hasPaintCard)
			{
				GuiLabel shipRestrictionsLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				shipRestrictionsLabel.FontSize = 16;
				shipRestrictionsLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.required_ship%") + ":";
				AddChild(shipRestrictionsLabel, Align.UpLeft, new Vector2(PADDING, y + 8));

				GuiLabel shipRestrictionsValueLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				shipRestrictionsValueLabel.FontSize = 16;
				shipRestrictionsValueLabel.WordWrap = true;
				shipRestrictionsValueLabel.SizeX = 240;
				AddChild(shipRestrictionsValueLabel, Align.UpLeft, new Vector2(shipRestrictionsLabel.BottomRightCornerWithPadding.x, y + 8));

				// The delimiter is empty for the first name and ", " after it, so two matching
				// ships A and B give "A, B".
				string delimiter = string.Empty;
				string shipNames = string.Empty;

				bool currentShipMatchesRequirement = false;
				foreach (ShipCard shipCard in shipSystem.Card.ShipRestrictions)
				{
					// Ships of other factions are neither listed nor matched. If none belong to
					// the player's faction, the label stays empty and the requirement counts as
					// unmet.
					if (shipCard.Faction != Game.Me.Faction)
					{
						continue;
					}

					string shipName = BsgoLocalization.GetShipName(shipCard.ItemGUICard.Key);
					shipNames += delimiter + shipName;
					delimiter = ", ";

					// Met if any listed ship shares the active ship's hangar ID.
					currentShipMatchesRequirement |= shipCard.HangarID == Game.Me.ActiveShip.Card.HangarID;
				}

				shipRestrictionsValueLabel.Text = shipNames;
				anyRequirementNotMet |= !currentShipMatchesRequirement;
				shipRestrictionsValueLabel.NormalColor = currentShipMatchesRequirement ? Color.white : ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_NEGATIVE);
				y += shipRestrictionsValueLabel.SizeY;
			}
			else if(!hasPaintCard)
			{
				GuiLabel tierRestrictionsLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				tierRestrictionsLabel.FontSize = 16;
				tierRestrictionsLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.required_ship_class%") + ":";
				AddChild(tierRestrictionsLabel, Align.UpLeft, new Vector2(PADDING, y + 8));

				GuiLabel tierRestrictionsValueLabel = new GuiLabel(Color.white, Options.fontEurostileTRegCon);
				tierRestrictionsValueLabel.FontSize = 16;
				// The tier number is spliced into the localization key.
				tierRestrictionsValueLabel.Text = BsgoLocalization.Get("%$bgo.common.ship_class_tier_" + shipSystem.Card.Tier + "%");
				tierRestrictionsValueLabel.WordWrap = true;
				AddChild(tierRestrictionsValueLabel, Align.UpLeft, new Vector2(tierRestrictionsLabel.BottomRightCornerWithPadding.x, y + 8));
				
				// This needs an exact tier match, so an active ship of any other tier, higher or
				// lower, is unmet.
				bool requiredTierMet = shipSystem.Card.Tier == Game.Me.ActiveShip.Card.Tier;
				anyRequirementNotMet |= !requiredTierMet;
				tierRestrictionsValueLabel.NormalColor = requiredTierMet ? Color.white : ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_NEGATIVE);
				y += tierRestrictionsValueLabel.SizeY;
				
			}

			ShowRequirementNotMet(anyRequirementNotMet);
			ResizePanelToFitChildren();
		}

		public void SetItem(ShipCard ship)
		{
			Clear();

			string requirement = BsgoLocalization.Get("%$bgo.shop_tooltip.requiredLevel%", ship.RequiredPlayerLevel());
			float y = headerLabel.BottomRightCornerWithPadding.y;

			GuiLabel requirementsLabel = new GuiLabel(Color.white,Options.fontEurostileTRegCon);
			requirementsLabel.FontSize = 16;
			requirementsLabel.Text = requirement;
			AddChild(requirementsLabel, Align.UpLeft, new Vector2(6, y + 8));

			// Unlike tier, level is a minimum: a level-10 player meets any requirement of 10 or
			// less.
			bool requiredLevelMet = Game.Me.Level >= ship.RequiredPlayerLevel();
			requirementsLabel.NormalColor = requiredLevelMet ? Color.white : ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_NEGATIVE);
			ShowRequirementNotMet(!requiredLevelMet);
			ResizePanelToFitChildren();
		}

		public override bool IsRendered
		{
			get
			{
				return base.IsRendered;
			}
			set
			{
				base.IsRendered = value;
				// A hidden panel reports zero height.
				if (!value)
				{
					SizeY = 0;
				}
			}
		}

	}
}
