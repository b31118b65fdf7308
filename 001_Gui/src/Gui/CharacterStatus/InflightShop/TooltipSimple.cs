/*
 * Builds the whole item window once, in the constructor, from the item's GUI card. The texts are
 * fixed at creation and do not follow later changes to the item. The layout puts the icon in the
 * upper left, with the title and subtitle beside it and the wrapped description below.
 */
using UnityEngine;

namespace Gui.CharacterStatus.InflightShop
{
    /// <summary>
    /// A small window about one item: icon, name, a subtitle (count or level) and description.
    /// </summary>
    public class TooltipSimple : GuiDialog
    {
        public TooltipSimple(ShipItem item)
        {
            Size = new Vector2(340f, 220f);

            GuiAtlasImage icon = new GuiAtlasImage();
            icon.GuiCard = item.ItemGUICard;
            AddChild(icon, Align.UpLeft, new Vector2(15f, 15f));

            GuiLabel title = new GuiLabel(item.ItemGUICard.Name, Options.FontBGM_BT, 17);
            title.WordWrap = true;
            title.SizeX = 250f;
            AddChild(title, Align.UpLeft, new Vector2(70f, 15f));

            ItemCountable countable = item as ItemCountable;
            ShipSystem system = item as ShipSystem;
            GuiLabel subTitle = new GuiLabel(Options.FontBGM_BT, 14);
            subTitle.Name = "subTitle";
            // Countable items show their count and ship systems show the level text plus their
            // card level; anything else shows nothing, and countable is checked first.
            subTitle.Text = countable != null ? countable.Count.ToString() : system != null ? "%$bgo.shop.level%" + system.Card.Level : string.Empty;
            AddChild(subTitle, Align.UpLeft, new Vector2(70f, 45f));

            GuiLabel description = new GuiLabel(item.ItemGUICard.Description, Options.FontBGM_BT, 14);
            description.WordWrap = true;
            description.SizeX = 310f;
            AddChild(description, Align.UpLeft, new Vector2(15f, 75f));
        }
    }
}
