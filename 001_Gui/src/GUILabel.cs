/*
 * A text label whose style colour switches between a normal and a hover colour. SetText runs the
 * text through Gui.Tools.ParseMessage, while SetTextNoParse stores it as given. When word wrap is
 * off, both resize the rect to the measured text. When wrap is on, the size is left as it was, so
 * SetWordWrap must be called before setting text for the sizing to apply.
 */
using UnityEngine;

public class GUILabel : CustomGUIElement
{
	public GUIStyle style;
	private Color normalColor;
	private Color overColor;
	
	public GUILabel(string text, SmartRect parent) :this(text, Color.white, Color.white, null, parent) {}
	private string text = string.Empty;
	public GUILabel(string text, Color normalColor, Color overColor, Font font, SmartRect parent)
	{
		this.style = new GUIStyle();
		this.style.font = font;
		this.style.normal.textColor = normalColor;
		// The rect starts empty, and SetText gives it a measured size.
		this.rect = new SmartRect(new Rect(), float2.zero, parent);
		SetText(text);
		this.normalColor = normalColor;
		this.overColor = overColor;		
	}

    public void SetWordWrap(bool newValue)
    {
        this.style.wordWrap = newValue;
    }

	public void SetText(string newValue)
	{
        newValue = Gui.Tools.ParseMessage(newValue);
        // With word wrap on, the caller-set width and height are kept.
        if (!this.style.wordWrap)
        {
            Size res = TextUtility.CalcTextSize(newValue, this.style.font, this.style.fontSize);
            this.rect.Width = res.width;
            this.rect.Height = res.height;
        }
        // The absolute rect is recalculated straight away, so the new size is used at the next
        // Draw.
        rect.RecalculateAbsCoords();
        
		this.text = newValue;
    }

    public void SetTextNoParse(string newValue)
    {
        if (!this.style.wordWrap)
        {
            Size res = TextUtility.CalcTextSize(newValue, this.style.font, this.style.fontSize);
            this.rect.Width = res.width;
            this.rect.Height = res.height;
        }
        rect.RecalculateAbsCoords();

        this.text = newValue;
    }

	public string GetText()
	{
		return this.text;
	}

    public void SetAligment(TextAnchor value)
    {
        this.style.alignment = value;
    }

	public override void Draw()
	{
		GUI.Label(rect.AbsRect, this.text, this.style);
	}
	
	public override void SetIsMouseOver(bool newValue)
	{
		base.SetIsMouseOver(newValue);
		// The style colour follows the hover flag each time it is set.
		style.normal.textColor = isOver ? overColor : normalColor;
	}
	
	public void SetNormalColor(Color newValue)
	{
		this.normalColor = newValue;
		// The style is updated immediately, so the new colour shows even while the label is
		// hovered or not.
		style.normal.textColor = isOver ? overColor : normalColor;
	}
	
	public void SetOverColor(Color newValue)
	{
		this.overColor = newValue;
		style.normal.textColor = isOver ? overColor : normalColor;
	}
	
	public Color GetNormalColor()
	{
		return this.normalColor;
	}
	
	public Color GetOverColor()
	{
		return this.overColor;
	}
}
