/*
 * Shows a starter kit in a card tooltip: the kit's ship systems in an equipment list, its other
 * items in an ammunition list, and a buy price below them. SetStarterKit fills the shared card
 * parts and hides the description. It then refills both lists and stacks equipment, ammunition and
 * cost under the system type icon before resizing. The cost is always shown as a purchase.
 */
using UnityEngine;
using ExchangeType = Gui.GameItem.GuiCostPanel.ExchangeType;

namespace Gui.Tooltips
{
    public class GuiAdvancedStarterKitTooltip : GuiAdvancedCardTooltip
    {
        private readonly GuiAdvancedItemListPanel   equipmentPanel;
        private readonly GuiAdvancedItemListPanel   ammoPanel;
        private readonly GuiAdvancedCostPanel       costPanel;

        public GuiAdvancedStarterKitTooltip()
        {
            equipmentPanel = new GuiAdvancedItemListPanel("bgo.shop_tooltip.equipment");
            AddChild(equipmentPanel, Align.UpCenter);

            ammoPanel = new GuiAdvancedItemListPanel("bgo.shop_tooltip.ammunition_types");
            AddChild(ammoPanel, Align.UpCenter);

            costPanel = new GuiAdvancedCostPanel();
            AddChild(costPanel, Align.UpLeft, new Vector2(18, 0));
        }

        /// <summary>
        /// starterKitItem must not be null; its Card is read before any check.
        /// </summary>
        public void SetStarterKit(StarterKit starterKitItem)
        {
            StarterKitCard starterKit = starterKitItem.Card;

            SetGuiCard(starterKit.GUICard);
            SetGameItem(starterKitItem);
            equipmentPanel.Clear();
            ammoPanel.Clear();

            descriptionPanel.IsRendered = false;

            // Every item that is not a ShipSystem goes to the ammunition list.
            foreach (ShipItem item in starterKit.Items)
            {
                if (item is ShipSystem)
                {
                    equipmentPanel.AddItem(item.ItemGUICard);
                }
                else
                {
                    ammoPanel.AddItem(item.ItemGUICard);
                }
            }

            // Each position is taken from the panel above it, so the lists must be filled first to
            // have their final heights.
            equipmentPanel.PositionY = systemTypeIcon.BottomRightCornerWithPadding.y;
            ammoPanel.PositionY = equipmentPanel.BottomRightCornerWithPadding.y;
            costPanel.PositionY = ammoPanel.BottomRightCornerWithPadding.y;

            costPanel.SetItem(starterKitItem.ShopItemCard, ExchangeType.BUY);
            ResizePanelToFitChildren();

            CheckForSale(starterKitItem.ItemGUICard.CardGUID);
        }

        public override void ResizePanelToFitChildren()
        {
            base.ResizePanelToFitChildren();

            equipmentPanel.SizeX = SizeX - 20;
            ammoPanel.SizeX = SizeX - 20;

            // Inner background height runs from the icon's bottom to the cost panel's bottom, less
            // 6.
            innerBackground.SizeY = costPanel.BottomRightCornerWithPadding.y - itemIcon.BottomRightCornerWithPadding.y - 6;
        }
    }
}
