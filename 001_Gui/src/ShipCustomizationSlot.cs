/*
 * Base for selectable panels of fixed size 372x44. Releasing the mouse over one makes it the
 * selection of its nearest ISelectableContainer parent, and subclasses define OnSelected.
 */
using UnityEngine;
using Gui;
using Gui.Core;

abstract class ShipCustomizationSlot : GuiPanel, ISelectable
{
    public ShipCustomizationSlot()
    {
        Size = new UnityEngine.Vector2(372f, 44f);
    }

    public override bool MouseUp(float2 position, KeyCode key)
    {
        FindParent<ISelectableContainer>().Selected = this;

        return base.MouseUp(position, key);
    }

    public abstract void OnSelected();
    public void OnDeselected(){}

}
