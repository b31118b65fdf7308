/*
 * AddLabel adds a UILabel under the parent with the Eurostile font and the given style. The size
 * is truncated to whole pixels, so 120.7 by 20.2 becomes 120 by 20.
 */
using UnityEngine;

// Builds NGUI widgets in code.
public static class GuiWidgetsFactory
{
    public static UILabel AddLabel(GameObject parent, Vector2 size, Color color, int depth, int fontSize, UIWidget.Pivot pivot, UILabel.Overflow overflow)
    {
        UILabel label = NGUITools.AddChild<UILabel>(parent);
        label.trueTypeFont = Gui.Options.fontEurostileTRegCon;
        label.fontSize = fontSize;
        label.color = color;
        label.depth = depth;
        label.pivot = pivot;
        label.overflowMethod = overflow;
        label.SetDimensions((int)size.x, (int)size.y);
        return label;
    }
}
