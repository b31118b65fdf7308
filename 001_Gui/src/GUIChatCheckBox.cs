/*
 * A click counts only when the left button goes down and up inside the button. Toggle runs before
 * Handler, so the handler already sees the new IsPressed.
 */
using UnityEngine;

// A chat button that stays pressed or released: each click flips it, then its handler runs.
public class GUIChatCheckBox : GUIButtonNew
{
    public GUIChatCheckBox(BsgoEditor.GUIEditor.JButton desc) : base(desc)
    {
    }

    public GUIChatCheckBox(string normal, string pressed) : base(normal, normal, pressed)
    {
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        wasMouseDown = HandleMouseInput && mouseKey == KeyCode.Mouse0 && Contains(mousePosition);
        return wasMouseDown;
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        if (!wasMouseDown || mouseKey != KeyCode.Mouse0)
        {
            return false;
        }
        // This is cleared before the containment check, so releasing outside cancels the press and
        // the next release needs a new press.
        wasMouseDown = false;
        if (!Contains(mousePosition))
        {
            return false;
        }
        Toggle();
        if (Handler != null)
        {
            Handler();
        }
        return true;
    }
}
