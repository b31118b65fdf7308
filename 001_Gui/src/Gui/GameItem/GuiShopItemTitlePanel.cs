/*
 * Title section of a shop tooltip: an item image, the item name and a level line under the name.
 * The condensed form hides the image and the level. ResizePanel puts the image at its padding
 * corner, the title to its right and the level below the title, then lets the base fit the panel
 * to them.
 */
using UnityEngine;

namespace Gui.GameItem
{
	public class GuiShopItemTitlePanel : GuiItemPanelBase
	{
		private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopTitlePanelLayout";
		private const string mc_itemImageName = "itemLogo";
		private const string mc_itemTitleName = "itemTitle";
		private const string mc_levelLabelName = "levelLabel";
		
		private GuiImage m_itemImage;
		private GuiLabel m_itemTitle;
		private GuiLabel m_levelLabel;
		
		public GuiShopItemTitlePanel() : base(GuiShopItemTitlePanel.mc_panelLayout)
		{
			this.m_itemImage = Find<GuiImage>(GuiShopItemTitlePanel.mc_itemImageName);
			this.m_itemTitle = Find<GuiLabel>(GuiShopItemTitlePanel.mc_itemTitleName);
			this.m_levelLabel = Find<GuiLabel>(GuiShopItemTitlePanel.mc_levelLabelName);
			this.ElementPadding = new Rect(10, 1, 10, 1);
		}

		public GuiShopItemTitlePanel(GuiShopItemTitlePanel copy) : base(copy)
		{
			this.m_itemImage = Find<GuiImage>(GuiShopItemTitlePanel.mc_itemImageName);
			this.m_itemTitle = Find<GuiLabel>(GuiShopItemTitlePanel.mc_itemTitleName);
			this.m_levelLabel = Find<GuiLabel>(GuiShopItemTitlePanel.mc_levelLabelName);
		} 

		public override GuiElementBase CloneElement()
		{
			return new GuiShopItemTitlePanel(this);
		}

		protected override void ResizePanel()
		{
			this.m_itemImage.Position = m_itemImage.ElementPadding.TopLeft;
			// The title's x is the image's right edge plus the image's right padding and the
			// title's left padding.
			this.m_itemTitle.PositionX = this.m_itemImage.PositionX + this.m_itemImage.SizeX + this.m_itemImage.ElementPadding.Right + this.m_itemTitle.ElementPadding.Left;
			this.m_itemTitle.PositionY = this.m_itemTitle.ElementPadding.Top;
			if (this.m_levelLabel.IsRendered)
			{
				this.m_levelLabel.PositionX = this.m_itemImage.PositionX + this.m_itemImage.SizeX + this.m_itemImage.ElementPadding.Right + this.m_levelLabel.ElementPadding.Left;
				// The level line goes below the title's bottom edge, plus the title's bottom
				// padding and its own top padding.
				this.m_levelLabel.PositionY = this.m_itemTitle.SizeY + this.m_itemTitle.PositionY + this.m_itemTitle.ElementPadding.Bottom + this.m_levelLabel.ElementPadding.Top;
			}
			base.ResizePanel();
		}

		private void SetLevel(int level)
		{
			this.m_levelLabel.Text = "%$bgo.etc.dw_level% " + level.ToString();
			// A level of zero or less hides the line.
			this.m_levelLabel.IsRendered = level > 0;
		}

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			this.m_itemImage.IsRendered = !condensedVersion;
			// Ship cards never show a level. SetLevel inside the call below can change this flag,
			// so it is applied again afterwards.
			bool showLevel = !(item is ShipCard) && !condensedVersion;
			this.m_levelLabel.IsRendered = showLevel;
			IsRendered = this.SetProperties(item.ItemGUICard, GuiItemPanelBase.ms_atlasSourceRectSmall);
			if (IsRendered)
			{
				// The GUI card overload sets the image flag from SetGuiImage, so the condensed
				// rule is applied again here.
				this.m_itemImage.IsRendered = this.m_itemImage.IsRendered && !condensedVersion;
				this.m_levelLabel.IsRendered = this.m_levelLabel.IsRendered && showLevel;
				this.ResizePanel();
			}
			return IsRendered;
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			if (guiCard != null)
			{
				this.m_itemTitle.Text = guiCard.Name;
				this.m_itemImage.IsRendered = guiCard.SetGuiImage(ref m_itemImage, elementSize);
				this.SetLevel(guiCard.Level);
				this.ResizePanel();
			}
			// A null card leaves texts and layout unchanged and returns false; the item overload
			// then marks the panel not rendered.
			return guiCard != null;
		}
	}
}
