/*
 * Builds a reward tooltip from a layout file, then replaces the layout's children with a
 * background and three panels stacked top to bottom: title, description and item list. SetItem
 * fills each panel from a RewardCard and stacks only the panels whose SetProperties returns true.
 * Draw shows nothing until a reward is set.
 */
using UnityEngine;
using Gui.GameItem;

namespace Gui.Tooltips
{
	public class GuiAdvancedRewardTooltip : GuiAdvancedTooltipBase
	{
		private const string    mc_layout = "GUI/Tooltips/AdvancedShopItemTooltipLayout.txt";

		private RewardCard          m_currentReward;

		private GuiShopItemTitlePanel           m_rewardTitlePanel;
		private GuiShopDescriptionPanel         m_rewardDescriptionPanel;
		private GuiShopStarterKitPanel          m_rewardItemListPanel;

		public GuiAdvancedRewardTooltip() : base(mc_layout)
		{
			// Clears the children the layout created, so only the background and the panels added
			// below remain.
			EmptyChildren();
			m_backgroundImage.IsRendered = true;
			AddChild(m_backgroundImage);

			m_rewardTitlePanel = new GuiShopItemTitlePanel();
			AddChild(m_rewardTitlePanel);

			m_rewardDescriptionPanel = new GuiShopDescriptionPanel();
			AddChild(m_rewardDescriptionPanel);

			m_rewardItemListPanel = new GuiShopStarterKitPanel();
			AddChild(m_rewardItemListPanel);
		}

		public GuiAdvancedRewardTooltip(RewardCard rewardCard) : this()
		{
			SetItem(rewardCard);
		}

		public override void Draw()
		{
			if (IsRendered && m_currentReward != null)
			{
				base.Draw();
			}
		}

		public void SetItem (RewardCard rewardCard)
		{
			// A null or repeated card skips the restacking, but it is still stored and the tooltip
			// is still resized; a null card leaves Draw with nothing to draw.
			if (rewardCard != null && rewardCard != m_currentReward)
			{
				float currentY = 0f;

				if (m_rewardTitlePanel.SetProperties(rewardCard.GUICard, GuiShopItemTitlePanel.ms_atlasSourceRectSmall))
				{
					currentY = SetPanelPostions(m_rewardTitlePanel, currentY);
				}

				if (m_rewardDescriptionPanel.SetProperties(rewardCard.GUICard, GuiShopDescriptionPanel.ms_atlasSourceRectSmall))
				{
					currentY = SetPanelPostions(m_rewardDescriptionPanel, currentY);
				}

				if (m_rewardItemListPanel.SetProperties(rewardCard.Items))
				{
					currentY = SetPanelPostions(m_rewardItemListPanel, currentY);
				}
			}
				
			m_currentReward = rewardCard;
			ResizePanelToFitChildren();
		}

		/// <summary>
		/// Places the panel at positionY plus its top padding and fits its width inside the
		/// tooltip, less the side padding. Returns where the next panel starts. Example: positionY
		/// 0, padding 4 at top and bottom, panel height 50 gives 58.
		/// </summary>
		private float SetPanelPostions (GuiItemPanelBase panel, float positionY)
		{
			panel.PositionY = positionY + panel.ElementPadding.Top;
			panel.SizeX     = this.SizeX - (panel.ElementPadding.Left + panel.ElementPadding.Right);
			positionY      += panel.SizeY + panel.ElementPadding.Bottom;

			return positionY;
		}
	}
}
