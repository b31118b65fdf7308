/*
 * Lays out an atlas icon with a label 50 pixels to its right, then sizes itself to fit both.
 */
using UnityEngine;
using Gui;

public class GuiItem : GuiPanel
{
    private readonly GuiAtlasImage image = new GuiAtlasImage();
    private readonly GuiLabel label = new GuiLabel(Options.fontEurostileTRegCon);

    public GuiItem(GUICard guiCard, string text)
    {
        image.GuiCard = guiCard;
        label.Text = text;
        label.FontSize = 14;
        label.NormalColor = Color.white;

        AddChild(image, Align.MiddleLeft);
        AddChild(label, Align.MiddleLeft, new Vector2(50f, 0f));

        // A null card, as with the experience line in reward notifications, gives a row with no
        // tooltip.
        if (guiCard != null)
        {
            SetTooltip(guiCard.Description);
        }

        // The width runs to the label's right edge plus a 10-pixel margin, and the height is the
        // taller of the icon and the label.
        SizeX = label.PositionX + label.SizeX + 10f;
        SizeY = Mathf.Max(image.SizeY, label.SizeY);
    }

    /// <summary>
    /// Countable items are prefixed with their count and a space, for example "5 Name".
    /// </summary>
    public GuiItem(ShipItem shipItem)
        : this(shipItem.ItemGUICard, (shipItem is ItemCountable ? ((ItemCountable)shipItem).Count.ToString() + " " : string.Empty) + shipItem.ItemGUICard.Name)
    {
        
    }
}
