using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Panel text field. While focused and shown it takes every key: key downs are swallowed and the
/// key up of each key and action pressed while focused goes to Handler (not that of the key that
/// gave it the focus), and the typed text is read back from the field when it is drawn.
/// </summary>
public class GUITextBox : GUIPanel
{
    private string text;
    private readonly GUIStyle style;
    private bool isFocused;
    private readonly HashSet<KeyValuePair<KeyCode, Action>> pressed = new HashSet<KeyValuePair<KeyCode, Action>>();

    public bool DigitsOnly;
    public System.Action<KeyCode, Action> Handler;

    public GUITextBox(SmartRect parent, string text, Font font, Color color, GUIStyle style)
        : base(parent)
    {
        Name = "GUITextBox";
        IsRendered = true;
        this.text = text;
        this.style = style != null ? new GUIStyle(style) : new GUIStyle();
        this.style.font = font;
        this.style.normal.textColor = color;
    }

    public string Text
    {
        get { return text; }
        set { text = Filter(value); }
    }

    public int FontSize
    {
        set { style.fontSize = value; }
    }

    public bool IsFocused
    {
        get { return isFocused; }
        set { isFocused = value; }
    }

    public override bool HandleKeyboardInput
    {
        get { return isFocused && IsRendered; }
    }

    public override bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        if (HandleKeyboardInput)
        {
            pressed.Add(new KeyValuePair<KeyCode, Action>(keyboardKey, action));
        }
        return HandleKeyboardInput;
    }

    public override bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (!HandleKeyboardInput)
        {
            return false;
        }
        if (pressed.Remove(new KeyValuePair<KeyCode, Action>(keyboardKey, action)) && Handler != null)
        {
            Handler(keyboardKey, action);
        }
        return true;
    }

    public override void Draw()
    {
        base.Draw();
        string typed = GUI.TextField(SmartRect.AbsRect, text, style);
        if (isFocused)
        {
            text = Filter(typed);
        }
    }

    private string Filter(string value)
    {
        if (!DigitsOnly || value == null)
        {
            return value;
        }
        StringBuilder digits = new StringBuilder();
        foreach (char c in value)
        {
            if (char.IsDigit(c))
            {
                digits.Append(c);
            }
        }
        return digits.ToString();
    }
}
