/*
 * Shows an item's description text in a shop tooltip panel. It widens the label until its height
 * fits a limit, then sizes the panel around its rendered children.
 */
using UnityEngine;

namespace Gui.GameItem
{
	public class GuiShopDescriptionPanel : GuiItemPanelBase
	{
		private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopDescriptionPanelLayout";
		private const string mc_descriptionName = "descriptionLabel";
		
		private GuiLabel m_descriptionLabel;
		/// <summary>
		/// Label width from the layout, the starting point each time the width is recalculated.
		/// </summary>
		private float m_originalWidth;
		
		/// <summary>
		/// Height limit the label is widened to fit under.
		/// </summary>
		private float m_maxLength = 250;
		
		public GuiShopDescriptionPanel() : base(GuiShopDescriptionPanel.mc_panelLayout)
		{
			this.m_descriptionLabel = Find<GuiLabel>(GuiShopDescriptionPanel.mc_descriptionName);
			this.m_originalWidth = this.m_descriptionLabel.SizeX;
			this.ElementPadding = new Rect(10, 1, 10, 1);
		}

		public GuiShopDescriptionPanel(GuiShopDescriptionPanel copy) : base(copy)
		{
			this.m_descriptionLabel = Find<GuiLabel>(GuiShopDescriptionPanel.mc_descriptionName);
			// Takes the limit and start width from the source instead of measuring the copied
			// label again.
			this.m_maxLength = copy.m_maxLength;
			this.m_originalWidth = copy.m_originalWidth;
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiShopDescriptionPanel(this);
		}
		
		/// <summary>
		/// The label starts at its original width and widens by 5 each time until its height is no
		/// more than 250 or it is as wide as the screen.
		/// </summary>
		public void CalculatePanelWidth()
		{
			this.m_descriptionLabel.SizeX = this.m_originalWidth;
			while (this.m_descriptionLabel.SizeY > this.m_maxLength && this.m_descriptionLabel.SizeX < Screen.width)
			{
				this.m_descriptionLabel.SizeX += 5;
			}
		}

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			// Missing items, items without a GUI card, and starter kits all hide the panel.
			if (item == null || item.ItemGUICard == null || item is StarterKit)
			{
				IsRendered = false;
				return IsRendered;
			}
			else
			{
				IsRendered = this.SetProperties(item.ItemGUICard, Vector2.zero);
				// This text replaces the short description set in the call above.
				this.m_descriptionLabel.Text = condensedVersion ? item.ItemGUICard.ShortDescription : item.ItemGUICard.Description;
				// The width must be recalculated before ResizePanel, because the panel size comes
				// from the label's final size.
				this.CalculatePanelWidth();
				this.ResizePanel();
			}
			return IsRendered;
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			if (guiCard != null)
			{
				this.m_descriptionLabel.Text = guiCard.ShortDescription;
				this.CalculatePanelWidth();
				this.ResizePanel();
			}
			else
			{
				this.m_descriptionLabel.Text = string.Empty;
			}
			// Visibility follows the full description, even though the label shows the short one.
			IsRendered = guiCard != null && guiCard.Description != string.Empty;
			return IsRendered;
		}
	}
}
