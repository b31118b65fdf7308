/*
 * Shows the price of a game item for buying, selling or upgrading as a row or column of
 * icon-and-amount entries under a label that names the exchange. SetProperties picks the exchange
 * type for ships, then SetCostAmount rebuilds only when m_updatePrice is set or a different shop
 * card arrives. UpdateExchangeType sets the label and chooses the price, and UpdateCostElements
 * fills one GuiCostElement for each positive price entry. Entries are cloned from a template child
 * and reused in order on later rebuilds, and surplus ones are removed before the panel resizes to
 * fit.
 */
using UnityEngine;
using System.Collections.Generic;
using Gui.GameItem;
using System.Linq;
using BsgoEditor.GUIEditor;

namespace Gui.GameItem
{
	[UseInGuiEditor("GUI/Tooltips/CostPanelLayout.txt")]
	public class GuiCostPanel : GuiItemPanelBase
	{
		public enum ExchangeType
		{
			BUY = 0,
			SELL,
			UPGRADE
		}
		
		/// <summary>
		/// One price entry: an icon, the normal amount, an optional sale amount and an underscore
		/// strike line over the normal amount; its size is recomputed from whichever labels are
		/// shown.
		/// </summary>
		class GuiCostElement : GuiPanel
		{
			const string mc_currencyImageName = "currencyIcon";
			const string mc_costLabelName = "costLabel";
			const string mc_saleLabelName = "saleLabel";
			const string mc_strikeLabelName = "strikeLabel";

			[HideInInspector]
			GuiImage m_currency;
			[HideInInspector]
			GuiLabel m_cost;
			[HideInInspector]
			GuiLabel m_salePrice;
			[HideInInspector]
			GuiLabel m_strike;
			
			public GuiCostElement(GuiPanel panel) : base(panel)
			{
				Initialize();
			}

			public GuiCostElement(GuiCostElement copy) : base(copy)
			{
				Initialize();
			}

			void Initialize()
			{
				m_currency = Find<GuiImage>(mc_currencyImageName);
				m_cost = Find<GuiLabel>(mc_costLabelName);
				m_salePrice = Find<GuiLabel>(mc_saleLabelName);
				m_strike = Find<GuiLabel>(mc_strikeLabelName);
			}
			
			/// <summary>
			/// salePrice must be non-null, and an empty string means no sale: the sale label and
			/// strike are hidden and the cost shows in white. With a sale and showSinglePrice set,
			/// only the sale amount shows; otherwise both show and the cost turns red under the
			/// strike.
			/// </summary>
			public void SetInfo(Texture2D iconTexture, string cost, string salePrice, bool showSinglePrice)
			{
				m_currency.Texture = iconTexture;
				m_cost.Text = cost;
				m_cost.NormalColor = salePrice != string.Empty ? Color.red : Color.white;
				m_salePrice.Text = salePrice;
				m_salePrice.IsRendered = salePrice != string.Empty;
				// The strike is three underscores longer than the sale text, e.g. "12.5" gives
				// seven underscores.
				m_strike.Text = new string('_', salePrice.Length + 3);

				m_cost.IsRendered = !(showSinglePrice && m_salePrice.IsRendered);
				m_strike.IsRendered = m_cost.IsRendered && m_salePrice.IsRendered;
				
				Reposition();
			}
			
			public override void Reposition()
			{
				// Height is the tallest padded height among the icon and the shown labels, and
				// each part is centred on half of it; e.g. an icon of 20 and a cost of 30 give
				// height 30, middle 15 and icon Y = 5.
				float theHighestElementSizeY = m_currency.ElementWithPaddingSizeY;
				
				if (m_cost.IsRendered)
				{
					theHighestElementSizeY = Mathf.Max(theHighestElementSizeY, m_cost.ElementWithPaddingSizeY);
				}
				if (m_salePrice.IsRendered)
				{
					theHighestElementSizeY = Mathf.Max(theHighestElementSizeY, m_salePrice.ElementWithPaddingSizeY);
				}
				
				float middleElementPosition = theHighestElementSizeY / 2;
				
				m_currency.PositionX = m_currency.ElementPadding.Left;
				m_currency.PositionY = middleElementPosition - m_currency.SizeY / 2;
				
				float elementPositionX = m_currency.BottomRightCornerWithPadding.x;
				
				if (m_cost.IsRendered)
				{
					m_cost.PositionX = elementPositionX + m_cost.ElementPadding.Left;
					m_cost.PositionY = middleElementPosition - m_cost.SizeY / 2;
					
					m_strike.PositionX = m_cost.PositionX;
					// The strike sits half a cost height above the cost label so its underscores
					// run across the text.
					m_strike.PositionY = m_cost.PositionY - m_cost.SizeY / 2;
					
					elementPositionX = m_cost.BottomRightCornerWithPadding.x;
				}

				if (m_salePrice.IsRendered)
				{
					m_salePrice.PositionX = elementPositionX + m_salePrice.ElementPadding.Left;
					m_salePrice.PositionY = middleElementPosition - m_salePrice.SizeY / 2;
					
					elementPositionX = m_salePrice.BottomRightCornerWithPadding.x;
				}

				// Width ends at the right padded edge of the last shown part.
				SizeX = elementPositionX;
				SizeY = theHighestElementSizeY;
			}
		}

		/// <summary>
		/// Starts as BUY (the enum's 0) unless copied from another panel.
		/// </summary>
		ExchangeType m_currentExchange;
		
		[HideInInspector]
		GuiLabel m_costTypeLabel;
		[HideInInspector]
		GuiCostElement m_costElementTemplate;
		
		/// <summary>
		/// Dirty flag: while true, the next SetCostAmount rebuilds even for the same card; it is
		/// set on construction and on any exchange change, and cleared after every SetCostAmount.
		/// </summary>
		[HideInInspector]
		bool m_updatePrice = true;

		/// <summary>
		/// Taken from condensedVersion only when a rebuild happens, so changing condensedVersion
		/// alone does not re-lay out the entries.
		/// </summary>
		[HideInInspector]
		bool m_arrangeHorizontally = true;

		/// <summary>
		/// The card shown last, compared by reference to detect a new item.
		/// </summary>
		[HideInInspector]
		ShopItemCard mShopItemCard;

		#region constructors
		public GuiCostPanel() : base(UseInGuiEditor.GetDefaultLayout<GuiCostPanel>())
		{
			Initialize();
		}		

		public GuiCostPanel(GuiCostPanel copy) : base(copy)
		{
			m_currentExchange = copy.m_currentExchange;
			Initialize();
		}

		public GuiCostPanel(JCostPanel json) : base(json)
		{
			Initialize();
		}
		#endregion

		#region accessors
		public ExchangeType CurrentExchange
		{
			get
			{
				return m_currentExchange;
			}
			set
			{
				// Assigning the current value again does not force a rebuild.
				if (m_currentExchange != value)
				{
					m_currentExchange = value;
					m_updatePrice = true;
				}
			}
		}
		#endregion

		public override GuiElementBase CloneElement ()
		{
			return new GuiCostPanel(this);
		}
		
		public override JElementBase Convert2Json ()
		{
			return new JCostPanel(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
			
			// Keeps the template's size current in the editor so the panel's fit includes it.
			m_costElementTemplate.Reposition();
			ResizePanelToFitChildren();
		}

		void Initialize()
		{				
			m_costTypeLabel = Find<GuiLabel>("costTypeLabel");
			m_costElementTemplate = Find<GuiCostElement>("costElement");
			// A layout may load costElement as a plain GuiPanel. It is then wrapped in a
			// GuiCostElement built from it and swapped in as the child, so later clones come from
			// the typed template.
			if (m_costElementTemplate == null)
			{
				var oldTemplate = Find<GuiPanel>("costElement");
				m_costElementTemplate = new GuiCostElement(oldTemplate);
				RemoveChild(oldTemplate);
				AddChild(m_costElementTemplate);
			}
			
			m_updatePrice = true;
		}

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			// Null items, and ships for which no exchange applies, hide the panel and report
			// false.
			if (item == null || (item is ShipCard && !SetShipExchangeType(item as ShipCard)))
			{
				IsRendered = false;
				return false;
			}
			
			SetCostAmount(item.ShopItemCard, condensedVersion);
			
			// When no rebuild happens, this returns whatever visibility was last set.
			return IsRendered;
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			return IsRendered = false;
		}

		#region local functions	
		bool SetShipExchangeType(ShipCard ship)
		{
			// SELL is kept for ships whatever their ownership. Otherwise an owned ship that is not
			// upgraded and has no parent becomes UPGRADE, any other owned ship returns false, and
			// an unowned ship becomes BUY.
			if (m_currentExchange != ExchangeType.SELL)
			{
				if (ship.HaveShip) 
				{
					if (!ship.IsUpgraded && !ship.HasParent)
					{
						CurrentExchange = ExchangeType.UPGRADE;
					}
					else
					{
						return false;
					}
				}
				else
				{
					CurrentExchange = ExchangeType.BUY;
				}
			}
			
			return true;
		}
		
		void SetCostAmount(ShopItemCard shopItemCard, bool condensedVersion)
		{
			if (m_updatePrice || shopItemCard != mShopItemCard)
			{
				m_arrangeHorizontally = condensedVersion;
				mShopItemCard = shopItemCard;
				
				if (mShopItemCard != null)
				{
					Price exchangePrice = UpdateExchangeType();
					UpdateCostElements(exchangePrice);
				}
				else
				{
					IsRendered = false;
				}
			}
			
			// Cleared even for a null card, so the panel stays hidden for that null card until the
			// exchange or card changes.
			m_updatePrice = false;
		}

		Price UpdateExchangeType()
		{
			switch (m_currentExchange)
			{
			case ExchangeType.BUY:
				m_costTypeLabel.Text = "%$bgo.cost_panel.buy%";
				return mShopItemCard.BuyPrice;
			case ExchangeType.SELL:
				m_costTypeLabel.Text = "%$bgo.cost_panel.sell%";
				return mShopItemCard.SellPrice;
            case ExchangeType.UPGRADE:
                m_costTypeLabel.Text = "%$bgo.cost_panel.upgrade%";
                return mShopItemCard.UpgradePrice;
			// Any other value shows the buy price and leaves the label text as it was.
			default:
				return mShopItemCard.BuyPrice;
			}
		}

		void UpdateCostElements(Price price)
		{
			// With no price entries the panel is hidden but still resized.
			if (price.items.Count == 0)
			{
				IsRendered = false;
				ResizePanelToFitChildren();
				return;
			}

			IsRendered = true;

			List<GuiCostElement> existingCostElements = FindAll<GuiCostElement>();
			int index = 0;
			
			// The first entry goes at the template's left padding, just below the exchange label.
			Vector2 bottomLeft = m_costTypeLabel.BottomRightCornerWithPadding;
			bottomLeft.x = m_costElementTemplate.ElementPadding.Left;
			
			foreach (var parameter in price.items)
			{
				// Zero or negative amounts get no entry and do not use up a reused element.
				if (parameter.Value > 0)
				{
					string salePrice = string.Empty;
					float saleAmount;
					// Only BUY asks Shop.ApplyDiscount, and only ship upgrades look up an upgrade
					// discount; in all other cases salePrice stays empty. The "#0.0" format keeps
					// one decimal, e.g. 1200 becomes "1200.0".
					if (m_currentExchange == ExchangeType.BUY && Shop.ApplyDiscount(out saleAmount, mShopItemCard.CardGUID, parameter.Value))
					{
						salePrice = saleAmount.ToString("#0.0");
					}
                    else if(m_currentExchange == ExchangeType.UPGRADE && mShopItemCard.Category == ShopCategory.Ship)
                    {
                        ShopDiscount discount;
                        if((discount = Shop.FindUpgradeDiscount(ShopItemType.Ship, 1)) != null)
                        {
                            saleAmount = discount.ApplyDiscount(parameter.Value);
                            salePrice = saleAmount.ToString("#0.0");
                        }
                    }
					
					GuiCostElement costElement;
					// Existing cost elements are reused in the order FindAll returns them, and new
					// ones are cloned from the template only when those run out.
					if (existingCostElements.Count > index)
					{
						costElement = existingCostElements[index++];
					}
					else
					{
						costElement = new GuiCostElement(m_costElementTemplate);
						AddChild(costElement);
					}
					
					costElement.SetInfo(ResourceLoader.Load<Texture2D>(parameter.Key.GUICard.GUIIcon), parameter.Value.ToString("#0.0"), salePrice, m_arrangeHorizontally);
					costElement.Position = bottomLeft + costElement.ElementPadding.TopLeft;
					// Horizontal layout advances x past each entry; vertical layout keeps x and
					// advances y.
					if (m_arrangeHorizontally)
					{
						bottomLeft.x = costElement.BottomRightCornerWithPadding.x;
					}
					else
					{
						bottomLeft.y = costElement.BottomRightCornerWithPadding.y;
					}
				}
			}
			
			// Elements past the last one used were left over from an earlier, longer price and are
			// removed.
			for (int i = index; i < existingCostElements.Count; ++i)
			{
				RemoveChild(existingCostElements[i]);
			}

			ResizePanelToFitChildren();
		}
		#endregion
	}
}
