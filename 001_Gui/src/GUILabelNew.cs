/*
 * Every change that can alter the text's extent (text, font, size, wrap or auto-size) ends in
 * FitToText. It resizes the rect only while auto-size is on and word wrap is off, since wrapped
 * text takes its size from the rect instead. The colour setters all recompute the style's text
 * colour from the hover flag, so whichever of NormalColor or OverColor applies takes effect at
 * once.
 */
using UnityEngine;

/// <summary>
/// Panel text label: the text is localized when set and, with AutoSize on and word wrap off, the
/// rect follows the text size. The drawn colour follows the hover state between NormalColor and
/// OverColor.
/// </summary>
public class GUILabelNew : GUIPanel, IDrawable
{
    private string text = string.Empty;
    private GUIStyle style = new GUIStyle();
    private Color normalColor = Color.white;
    private Color overColor = Color.white;
    private bool mouseOver = false;
    private bool autoSize = true;

    public GUILabelNew()
        : this(string.Empty)
    { }

    public GUILabelNew(string text)
        : this(text, null)
    { }

    public GUILabelNew(string text, SmartRect parent)
        : this(text, parent, Gui.Options.FontBGM_BT, Gui.Options.NormalColor, Gui.Options.OverColor)
    { }

    public GUILabelNew(string text, SmartRect parent, Font font, Color normalColor, Color overColor)
        : base(parent)
    {
        Name = "GUILabelNew";
        IsRendered = true;
        style.font = font;
        style.alignment = TextAnchor.MiddleCenter;
        this.normalColor = normalColor;
        this.overColor = overColor;
        style.normal.textColor = normalColor;
        // The text is set last, after the font is in place, so the auto-size measurement uses that
        // font.
        Text = text;
    }

    public GUILabelNew(GUILabelNew copy)
    {
        Name = copy.Name;
        IsRendered = copy.IsRendered;
        // The style is cloned so later font or colour changes on the copy leave the source label
        // alone. The text is taken as stored, without parsing it again.
        style = new GUIStyle(copy.style);
        normalColor = copy.normalColor;
        overColor = copy.overColor;
        autoSize = copy.autoSize;
        SmartRect.Size = copy.Size;
        SmartRect.Position = copy.Position;
        text = copy.text;
    }

    public GUILabelNew(BsgoEditor.GUIEditor.JLabel desc)
    {
        Name = desc.name;
        IsRendered = true;
        style.font = ResourceLoader.Load<Font>(desc.fontPath);
        style.fontSize = desc.fontSize;
        style.alignment = desc.textAlignment;
        style.wordWrap = desc.useWordWrap;
        autoSize = desc.useAutoSize;
        normalColor = desc.normalColor;
        overColor = desc.overColor;
        style.normal.textColor = normalColor;
        // These values are overwritten by the text size when the description turns auto-size on
        // without word wrap, because setting Text below refits the rect.
        SmartRect.Size = desc.size;
        SmartRect.Position = desc.position;
        Text = desc.text;
    }

    public string Text
    {
        get { return text; }
        set { TextNoParse = Gui.Tools.ParseMessage(value); }
    }

    public string TextNoParse
    {
        set
        {
            // Null is stored as empty, so measuring and drawing always get a string.
            text = value ?? string.Empty;
            FitToText();
        }
    }

    public GUIStyle Style
    {
        get { return style; }
    }

    public Font Font
    {
        get { return style.font; }
        set
        {
            style.font = value;
            FitToText();
        }
    }

    public int FontSize
    {
        get { return style.fontSize; }
        set
        {
            style.fontSize = value;
            FitToText();
        }
    }

    public TextAnchor Alignment
    {
        set { style.alignment = value; }
    }

    public bool WordWrap
    {
        set
        {
            style.wordWrap = value;
            FitToText();
        }
    }

    public bool AutoSize
    {
        set
        {
            autoSize = value;
            FitToText();
        }
    }

    public Color NormalColor
    {
        get { return normalColor; }
        set
        {
            normalColor = value;
            style.normal.textColor = mouseOver ? overColor : normalColor;
        }
    }

    public Color OverColor
    {
        get { return overColor; }
        set
        {
            overColor = value;
            style.normal.textColor = mouseOver ? overColor : normalColor;
        }
    }

    public Color AllColor
    {
        set
        {
            // Both colours become the same, so later hover changes keep this colour.
            normalColor = overColor = value;
            style.normal.textColor = value;
        }
    }

    // Paints the text in a colour until the next hover or colour change.
    public Color StyleColor
    {
        set { style.normal.textColor = value; }
    }

    public bool MouseOver
    {
        set
        {
            mouseOver = value;
            // Picks the colour for the new hover state, which replaces any colour painted through
            // StyleColor.
            style.normal.textColor = value ? overColor : normalColor;
        }
    }

    // Sizes the rect to the text and keeps it centred on the current position.
    public void MakeCenteredRect()
    {
        // The text is measured with the style's font and size; word wrap and alignment play no
        // part.
        Size size = TextUtility.CalcTextSize(text, style.font, style.fontSize);
        SmartRect.Size = new float2(size.width, size.height);
    }

    private void FitToText()
    {
        // For example, with AutoSize on, setting WordWrap true leaves the rect as it was, and
        // setting it false again resizes the rect to the text.
        if (autoSize && !style.wordWrap)
        {
            MakeCenteredRect();
        }
    }

    public override void Draw()
    {
        base.Draw();
        GUI.Label(SmartRect.AbsRect, text, style);
    }
}
