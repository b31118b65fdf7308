/*
 * Builds a tooltip for either a ship item or a bare GUI card. Both paths fill the header through
 * SetGuiCard and resize, but only the ship-item path adds the type row through SetGameItem.
 */
using UnityEngine;

namespace Gui.Tooltips
{
    public class GuiAdvancedItemTooltip : GuiAdvancedCardTooltip
    {
        public GuiAdvancedItemTooltip(ShipItem item)
        {
            SetItem(item);
        }

        public GuiAdvancedItemTooltip(GUICard card)
        {
            SetItem(card);
        }

        public void SetItem(ShipItem item)
        {
            // A null item, or an item without a GUI card, returns and leaves the tooltip empty.
            if (item == null || item.ItemGUICard == null)
            {
                return;
            }

            GUICard card = item.ItemGUICard;

            SetGuiCard(card);
            SetGameItem(item);
            ResizePanelToFitChildren();
        }

        public void SetItem(GUICard card)
        {
            SetGuiCard(card);
            ResizePanelToFitChildren();
        }
    }
}
