/*
 * Shows an item's price for a buy, sell or upgrade as a horizontal row of currency icons with
 * amounts. SetItem rebuilds the row on every call: it picks the matching price, skips non-positive
 * entries, scales each amount by the multiplier, applies a shop discount on buys, and places each
 * CostElement to the right of the previous one. A hidden panel reports zero height.
 */
using System.Collections.Generic;
using UnityEngine;
using ExchangeType = Gui.GameItem.GuiCostPanel.ExchangeType;

namespace Gui.Tooltips
{
	public class GuiAdvancedCostPanel : GuiPanel
	{
		private class CostElement : GuiPanel
		{
			/// <summary>
			/// Builds one icon-plus-amount pair. A card with its own texture shows that texture
			/// whole; otherwise its frame is cut from the atlas at a 40x35 element size.
			/// </summary>
			public CostElement(ShipConsumableCard currencyCard, float amount)
			{
				GuiImage icon = new GuiImage();

				if (currencyCard.GUICard.GUIIconTexture != null)
				{
					icon.Texture = currencyCard.GUICard.GUIIconTexture;
					icon.SourceRect = new Rect(0, 0, 1, 1);
				}
				else
				{
					AtlasCache cache = new AtlasCache(float2.FromV2(new Vector2(40, 35)));
					AtlasEntry entry = cache.GetCachedEntryBy(currencyCard.GUICard.GUIAtlasTexturePath, currencyCard.GUICard.FrameIndex);

					icon.Texture = entry.Texture;
					icon.SourceRect = entry.FrameRect;
					icon.Size = float2.ToV2(cache.ElementSize);
				}
				AddChild(icon, Align.UpLeft);
				
				GuiLabel costText = new GuiLabel(Color.white,Options.fontEurostileTRegCon);
				costText.FontSize = 16;
				// The "#0.0" format keeps one decimal, so 3 prints as "3.0".
				costText.Text = amount.ToString("#0.0");
				AddChild(costText, Align.UpLeft, new Vector2(icon.BottomRightCornerWithPadding.x, 0));

				ResizePanelToFitChildren();
			}
		}

		public GuiAdvancedCostPanel()
		{
		}

		public void SetItem(ShopItemCard shopItemCard, ExchangeType exchangeType, float multiplier = 1)
		{
			RemoveAll();

			Price price = GetPrice(shopItemCard, exchangeType);

			IsRendered = price.items.Count > 0;
			if (!IsRendered)
			{
				return;
			}

			// Running x offset, so each element starts where the previous one's width ended.
			float width = 0;
			bool anyCostRendered = false;
			foreach (KeyValuePair<ShipConsumableCard, float> costElement in price.items)
			{
				if(costElement.Value <= 0)
				{
					continue;
				}

				anyCostRendered = true;

				// For example, a cost of 1.5 with a multiplier of 2 gives 3, shown as "3.0".
				float amount = costElement.Value*multiplier;

				// For buys, a discount, if one applies, overwrites the amount and is computed from
				// the multiplied cost.
				float discountedAmount;
				if (exchangeType == ExchangeType.BUY && Shop.ApplyDiscount(out discountedAmount, shopItemCard.CardGUID, amount))
				{
					amount = discountedAmount;
				}

				CostElement element = new CostElement(costElement.Key, amount);
				AddChild(element, Align.UpLeft, new Vector2(width, 0));

				width += element.SizeX;
			}

			// The panel stays hidden when every entry was zero or negative, even if the price list
			// was not empty.
			IsRendered = anyCostRendered;

			if(IsRendered)
			{
				ResizePanelToFitChildren();
			}
		}

		private Price GetPrice(ShopItemCard shopItemCard, ExchangeType exchangeType)
		{
			switch (exchangeType)
			{
				case ExchangeType.BUY:
					return shopItemCard.BuyPrice;
				case ExchangeType.SELL:
					return shopItemCard.SellPrice;
				case ExchangeType.UPGRADE:
					return shopItemCard.UpgradePrice;
				// Any other exchange type falls back to the buy price.
				default:
					return shopItemCard.BuyPrice;
			}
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
				if (!value)
				{
					SizeY = 0;
				}
			}
		}
	}
}
