using UnityEngine;

/// <summary>
/// Buttons of which at most one is pressed: a left click on a released button presses it, runs
/// its handler and releases the others. The buttons keep their own places.
/// </summary>
public class GUIRadioGroup<T> : GUIPanel where T : GUIButtonNew
{
    public GUIRadioGroup()
    {
        Name = "GUIRadioGroup";
        IsRendered = true;
        MouseTransparent = true;
    }

    public T Pressed
    {
        get { return Find<T>(delegate(T button) { return button.IsPressed; }); }
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey != KeyCode.Mouse0 || !HandleMouseInput)
        {
            return false;
        }
        T clicked = Find<T>(delegate(T button) { return button.Contains(mousePosition); });
        if (clicked == null)
        {
            return false;
        }
        if (!clicked.IsPressed)
        {
            foreach (T button in FindAll<T>())
            {
                button.IsPressed = button == clicked;
            }
            if (clicked.Handler != null)
            {
                clicked.Handler();
            }
            if (clicked.PressSound != null)
            {
                GUISound.Instance.PlayOnce(clicked.PressSound);
            }
        }
        return true;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return Contains(mousePosition);
    }
}
