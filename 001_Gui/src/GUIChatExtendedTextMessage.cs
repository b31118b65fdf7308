/*
 * Each public constructor builds one rich-text string from its message type and passes it to the
 * private constructor, which measures the wrapped height once for the given width. Draw then
 * paints that string with the current GUI colour's alpha replaced by AlphaLevel.
 */
using UnityEngine;

// One chat line, word-wrapped to the chat width: "[PREFIX] name suffix: text", each part in its
// message colour (rich text), so the panel's height is that of the wrapped text.
public class GUIChatExtendedTextMessage : GUIPanel
{
    private readonly GUIStyle style = new GUIStyle();
    private readonly string text;
    private float alphaLevel = 1f;

    public GUIChatExtendedTextMessage(ChatDataStorage.Message message, float width)
        : this(Colored(message.text, message.textColor), width)
    {
    }

    public GUIChatExtendedTextMessage(ChatDataStorage.TextMessage message, float width)
        : this(Colored(message.name + ": ", message.nameColor) + Colored(message.text, message.textColor), width)
    {
    }

    /// <summary>
    /// With showPrefix on and showSuffix off, prefix "CMD" and name "Ace" give "[CMD] Ace: " in the
    /// name colour, followed by the text in the text colour.
    /// </summary>
    public GUIChatExtendedTextMessage(ChatDataStorage.ExtendedTextMessage message, float width, bool showPrefix, bool showSuffix)
        : this((showPrefix ? Colored("[" + message.prefix + "] ", message.nameColor) : string.Empty)
            + Colored(message.name + (showSuffix ? " " + message.suffix : string.Empty) + ": ", message.nameColor)
            + Colored(message.text, message.textColor), width)
    {
    }

    private GUIChatExtendedTextMessage(string text, float width)
    {
        Name = "GUIChatExtendedTextMessage";
        IsRendered = true;
        this.text = text;
        style.font = Gui.Options.FontVerdana;
        style.fontSize = 12;
        style.wordWrap = true;
        // Rich text is turned on before CalcHeight, so the colour tags are not measured as visible
        // characters.
        style.richText = true;
        root.Width = width;
        root.Height = style.CalcHeight(new GUIContent(text), width);
    }

    public float AlphaLevel
    {
        get { return alphaLevel; }
        set { alphaLevel = value; }
    }

    public override void Draw()
    {
        base.Draw();
        Color color = GUI.color;
        GUI.color = new Color(color.r, color.g, color.b, alphaLevel);
        GUI.Label(SmartRect.AbsRect, text, style);
        // The previous GUI colour is restored so later controls keep their own alpha.
        GUI.color = color;
    }

    private static string Colored(string part, Color color)
    {
        return "<color=#" + Gui.Tools.ColorToHexRGB(color) + ">" + part + "</color>";
    }
}
