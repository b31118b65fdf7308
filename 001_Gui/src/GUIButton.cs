/*
 * A textured push button that draws its pressed or normal texture, lays a hover texture over it
 * and can carry a text label that shares its hover state. A click takes OnMouseDown followed by
 * OnMouseUp: down sets the pressed flag, and up clears it and reports a click only if the pointer
 * is still inside. OnMouseMove feeds SetIsMouseOver, which plays the hover sound when the pointer
 * enters and passes the flag on to the label. The button's size comes from the normal texture.
 */
using UnityEngine;

public class GUIButton : CustomGUIElement
{
    protected bool isPressed = false;
    protected Texture2D normalTexture = null;
    protected Texture2D pressedTexture = null;
    public GUILabel textLabel;
    protected Texture2D overTexture = null;


    public GUIButton(Texture2D normal, Texture2D pressed, bool isPressed, SmartRect parent)
        : this(normal, pressed, null, isPressed, parent)
    {
    }

    public GUIButton(Texture2D normal, Texture2D pressed, Texture2D over, bool isPressed, SmartRect parent)
        : this (normal, pressed, over, isPressed, parent, string.Empty)
    {
    }

    /// <summary>
    /// These initializers read the GUISound singleton's current clips at each construction. Setting
    /// either clip to null turns that sound off.
    /// </summary>
    public AudioClip MouseOverSound = GUISound.Instance.MouseOver;
    public AudioClip PressSound = GUISound.Instance.Select;
    public GUIButton(Texture2D normal, Texture2D pressed, Texture2D over, bool isPressed, SmartRect parent, string text) 
    {
        // The rect takes the normal texture's pixel size at a zero offset from the parent, so
        // normal must not be null.
        rect = new SmartRect(new Rect(0,0, normal.width, normal.height), float2.zero, parent);
        normalTexture = normal;
        pressedTexture = pressed;
        overTexture = over;

        this.isPressed = isPressed;

        // A label is only made for non-empty text, so buttons built through the two shorter
        // constructors never get one.
        if (text != null && text != string.Empty)
		{
            textLabel = new GUILabel(text, Color.gray, Color.white, null, GetRect());
		}
    }

    #region SETTERS \ GETTERS

    public bool IsPressed
    {
        get { return isPressed; }
        set { isPressed = value; }
    }

    #region DONT USE

    public bool GetIsPressed()
    {
        return isPressed;
    }

    public void SetIsPressed(bool newValue)
    {
        isPressed = newValue;
    }

    public void SetLabel(GUILabel newValue)
    {
        textLabel = newValue;
        if (textLabel != null)
        {
            // A newly set label picks up the button's current hover state, so it does not keep a
            // stale colour.
            textLabel.SetIsMouseOver(isOver);
        }
    }

    public GUILabel GetLabel()
    {
        return textLabel;
    }


    #endregion

    #endregion

    #region Methods
    public override void Draw()
    {
        Texture2D textureToDraw = isPressed ? pressedTexture : normalTexture;
        Rect drawRect = rect.AbsRect;
        if (Event.current.type == EventType.Repaint && textureToDraw != null)
        {
            // The 5-pixel borders on each side are drawn unstretched while the middle stretches to
            // fill drawRect.
            Graphics.DrawTexture(drawRect, textureToDraw, 5, 5, 5, 5);
            if (isOver)
            {
                if (overTexture != null)
                {
                    // The hover texture is drawn on top of whichever base texture was chosen, so a
                    // pressed, hovered button shows both.
                    Graphics.DrawTexture(drawRect, overTexture, 5, 5, 5, 5);
                }
            }
        }

        //DrawLabel
        if(textLabel != null)
        {
            textLabel.Draw();
        }
    }

    public override bool Contains(float2 point)
    {
        bool textContains = false;
        if (textLabel != null)
        {
            textContains = textLabel.Contains(point);
        }

        // The hit area is the button rect joined with the label rect.
        return base.Contains(point) || textContains;
    }
    #endregion

    public void Toggle()
    {
        SetIsPressed(!GetIsPressed());
    }

    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey == KeyCode.Mouse0 && Contains(mousePosition))
        {
            SetIsPressed(true);
            return true;
        }

        return false;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey == KeyCode.Mouse0)
        {
            bool result = false;
            // A click needs the press to have started on this button and the release to be inside
            // it. IsPressed is cleared either way.
            if (IsPressed && Contains(mousePosition))
            {
                result = true;
            }
            IsPressed = false;

            if (result)
            {
                if (PressSound != null)
                {
                    GUISound.Instance.PlayOnce(PressSound);
                }
            }

            return result;
        }


        return false;
    }

    public void OnMouseMove(float2 mousePosition)
    {
        IsMouseOver = Contains(mousePosition);
    }

    public override void SetIsMouseOver(bool newValue)
    {
        // The sound plays only on the change from not-over to over, and only while the button is
        // rendered.
        if (isRendered && !isOver && newValue)
        {
            OnMouseOver();
        }

        base.SetIsMouseOver(newValue);
        if (textLabel != null)
        {
            textLabel.SetIsMouseOver(newValue);
        }
    }

    protected virtual void OnMouseOver()
    {
        if (MouseOverSound != null)
        {
            GUISound.Instance.PlayOnce(MouseOverSound);
        }
    }

    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();
        if (textLabel != null)
        {
            textLabel.RecalculateAbsCoords();
        }
    }
}
