/*
 * Enabled state is mirrored in the alpha of the background sprite and text label, either of which
 * may be missing. OnClick is where the assigned handler runs.
 */
using UnityEngine;

/// <summary>
/// NGUI button: a click while enabled runs handleClick; a disabled button is drawn dimmed.
/// </summary>
public class ButtonWidget : NguiWidget
{
    public UISprite bgSprite;
    [SerializeField]
    private UILabel textLabel;

    public Gui.AnonymousDelegate handleClick;

    public UILabel TextLabel
    {
        get { return textLabel; }
    }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            base.IsEnabled = value;
            // Half alpha marks a disabled button, full alpha an enabled one.
            float alpha = value ? 1f : 0.5f;
            if (bgSprite != null)
            {
                bgSprite.alpha = alpha;
            }
            if (textLabel != null)
            {
                textLabel.alpha = alpha;
            }
        }
    }

    /// <summary>
    /// Empty here, so a subclass can override it to react to hovering.
    /// </summary>
    public virtual void OnHover(bool isOver)
    {
    }

    public virtual void OnClick()
    {
        if (IsEnabled && handleClick != null)
        {
            handleClick();
        }
    }
}
