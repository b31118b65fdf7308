/*
 * Maps each WidgetColorType to a Color. The base constructor fills in a default for every listed
 * type, and subclasses or callers change entries through Set. Get falls back to magenta for types
 * with no entry, the same colour stored for DEFAULT. GetHex turns a looked-up colour into an RGB
 * hex string.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class WidgetColorScheme
{
    /// <summary>
    /// The reference is readonly, but the entries can still be changed through Set. Each scheme
    /// instance has its own dictionary.
    /// </summary>
    private readonly Dictionary<WidgetColorType, Color> colorScheme = new Dictionary<WidgetColorType, Color>();

    public WidgetColorScheme()
    {
        // Add throws on a duplicate key, so each type may appear only once in this list. A type
        // missing from the list makes Get return magenta.
        colorScheme.Add(WidgetColorType.DEFAULT, Color.magenta);
        // The strings are passed to ImageUtils.HexStringToColor as six hex digits, with no leading
        // '#' and no alpha.
        colorScheme.Add(WidgetColorType.CONTAINER_STRIPE, ImageUtils.HexStringToColor("5e5e5e"));
        colorScheme.Add(WidgetColorType.CONTAINER_BACKGROUND, ImageUtils.HexStringToColor("0e0e0e"));
        colorScheme.Add(WidgetColorType.TEXT_RUNNING, ImageUtils.HexStringToColor("efefef"));
        colorScheme.Add(WidgetColorType.TEXT_ACTIVE, ImageUtils.HexStringToColor("0f0f0f"));
        colorScheme.Add(WidgetColorType.TEXT_INACTIVE, ImageUtils.HexStringToColor("3b4047"));
        colorScheme.Add(WidgetColorType.TEXT_HIGHLIGHT, ImageUtils.HexStringToColor("3dbf99"));
        colorScheme.Add(WidgetColorType.TEXT_RED, ImageUtils.HexStringToColor("b22d2d"));
        colorScheme.Add(WidgetColorType.TEXT_ORANGE, ImageUtils.HexStringToColor("b27436"));
        colorScheme.Add(WidgetColorType.TEXT_YELLOW, ImageUtils.HexStringToColor("b2b236"));
        colorScheme.Add(WidgetColorType.TEXT_GREEN, ImageUtils.HexStringToColor("4ab236"));
        colorScheme.Add(WidgetColorType.MEDAL_PLATINUM, ImageUtils.HexStringToColor("ede3cc"));
        colorScheme.Add(WidgetColorType.MEDAL_GOLD, ImageUtils.HexStringToColor("c7c2a2"));
        colorScheme.Add(WidgetColorType.MEDAL_SILVER, ImageUtils.HexStringToColor("c7c7c7"));
        colorScheme.Add(WidgetColorType.MEDAL_BRONZE, ImageUtils.HexStringToColor("c7aea2"));
        colorScheme.Add(WidgetColorType.DARK_GREEN, ImageUtils.HexStringToColor("0d2627"));
        colorScheme.Add(WidgetColorType.GREY, ImageUtils.HexStringToColor("231f20"));
        colorScheme.Add(WidgetColorType.NPC_OUTLINE, ImageUtils.HexStringToColor("3dbf99"));
        colorScheme.Add(WidgetColorType.DIALOG_NPC_NAME, ImageUtils.HexStringToColor("3dbf99"));
        colorScheme.Add(WidgetColorType.DIALOG_NPC_TEXT, ImageUtils.HexStringToColor("efefef"));
        colorScheme.Add(WidgetColorType.DIALOG_ANSWER_COLOR_NORMAL, ImageUtils.HexStringToColor("94ffff"));
        colorScheme.Add(WidgetColorType.DIALOG_ANSWER_COLOR_HOVER, ImageUtils.HexStringToColor("f3c960"));
        colorScheme.Add(WidgetColorType.TEXT_EVENT, ImageUtils.HexStringToColor("ffffff"));
        colorScheme.Add(WidgetColorType.TEXT_POSITIVE, ImageUtils.HexStringToColor("6bbd4e"));
        colorScheme.Add(WidgetColorType.TEXT_NEGATIVE, ImageUtils.HexStringToColor("d63636"));
        colorScheme.Add(WidgetColorType.TEXT_SPECIAL, ImageUtils.HexStringToColor("f5cb81"));
        colorScheme.Add(WidgetColorType.TEXT_UPGRADABLE, ImageUtils.HexStringToColor("a1e2ed"));
        colorScheme.Add(WidgetColorType.WHITE, ImageUtils.HexStringToColor("ffffff"));
        colorScheme.Add(WidgetColorType.BLACK, ImageUtils.HexStringToColor("000000"));
    }

    public Color Get(WidgetColorType colorType)
    {
        // For example, a WidgetColorType value that has no entry in this dictionary comes back as
        // Color.magenta rather than throwing.
        return colorScheme.ContainsKey(colorType) ? colorScheme[colorType] : Color.magenta;
    }

    public string GetHex(WidgetColorType colorType)
    {
        // The cast to Color32 turns the 0 to 1 float channels into 0 to 255 bytes before they are
        // formatted.
        return Gui.Tools.ColorToHexRGB((Color32)Get(colorType));
    }

    public void Set(WidgetColorType colorType, Color color)
    {
        // The indexer adds or overwrites an entry, unlike Add, so Set works for any type. Because
        // the base constructor runs first, a subclass constructor that calls Set replaces the
        // defaults.
        colorScheme[colorType] = color;
    }
}
