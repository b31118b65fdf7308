/*
 * Makes a row of GUIButtonNew children act as radio buttons. A left click on an unpressed child
 * runs its handler and presses it, and then every other child is released. On mouse up, the press
 * sound of the child under the cursor plays, but only after a mouse down that this group accepted.
 */
using System;
using UnityEngine;

public class GUIRadioGroupNew : GUIHorizontalPlacement
{	
	public GUIRadioGroupNew() : base(null) {}
	
	public GUIRadioGroupNew(SmartRect parent) : base(parent) {}
	
	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0)
		{
			int pressedBtn = -1;
			for (int i = 0; i < Children.Count; i++)
			{
                // Every child is treated as a GUIButtonNew, so the group must hold only that type.
                GUIButtonNew tab = Children[i] as GUIButtonNew;
                if (tab.Contains(mousePosition) && !tab.IsPressed)
				{
					if (tab.Handler != null)
                        tab.Handler();
					tab.IsPressed = true;
					pressedBtn = i;
				}
			}
			if (pressedBtn != -1)
				for (int i = 0; i < Children.Count; i++)
					if (i != pressedBtn)
                        (Children[i] as GUIButtonNew).IsPressed = false;

            if (pressedBtn != -1)
            {
                wasMouseDown = true;
                return true;
            }
		}
        // A click inside the group that pressed no new button is still consumed and arms mouse up.
        // This covers a click on the already pressed child or with a key other than the left
        // button.
        if (Contains(mousePosition))
        {
            wasMouseDown = true;
            return true;
        }
        return false;
	}
    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        if (wasMouseDown)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                GUIButtonNew tab = Children[i] as GUIButtonNew;
                if (tab.Contains(mousePosition) && tab.PressSound != null)
                {
                    GUISound.Instance.PlayOnce(tab.PressSound);
                }
            }
            wasMouseDown = false;
            return Contains(mousePosition);
        }
        return false;
    }
}
