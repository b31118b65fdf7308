using UnityEngine;

/// <summary>
/// Measures texts as the engine's GUI would draw them.
/// </summary>
public static class TextUtility
{
    public static Size CalcTextSize(string text, Font font, int fontSize)
    {
        GUIStyle style = new GUIStyle();
        style.font = font;
        style.fontSize = fontSize;
        Vector2 size = style.CalcSize(new GUIContent(text));
        return new Size(size.x, size.y);
    }

    // The size the text takes when it wraps within the given width.
    public static Size CalcTextSize(string text, Font font, float width)
    {
        GUIStyle style = new GUIStyle();
        style.font = font;
        style.wordWrap = true;
        return new Size(width, style.CalcHeight(new GUIContent(text), width));
    }

    public static float CalcWidth(string text, GUIStyle style)
    {
        return style.CalcSize(new GUIContent(text)).x;
    }

    // The sign shown before a difference whose magnitude is written separately.
    public static string GetValueFactor(float value)
    {
        if (value > 0f)
        {
            return "+";
        }
        return value < 0f ? "-" : string.Empty;
    }
}
