/*
 * Keeps the collapsed state of a combo-box header, which starts collapsed. Each set of IsCollapsed
 * first notifies OnCollapseToggled subscribers and then updates the button image through the
 * subclass, even when the value is unchanged.
 */
using System;
using UnityEngine;

public abstract class ComboBoxHeaderUi : MonoBehaviour {

    /// <summary>
    /// Starts as an empty delegate, so the setter can invoke it without a null check.
    /// </summary>
    public Action<bool> OnCollapseToggled = delegate {};

    bool isCollapsed = true;

    public bool IsCollapsed {
        get {
            return isCollapsed;
        }
        set {
            isCollapsed = value;
            OnCollapseToggled(isCollapsed);
            ToggleCollapseButtonImage(isCollapsed);
        }
    }

    public abstract void SetHeaderText(string headerText);

    public abstract void SetButtonImageCollapsed();

    public abstract void SetButtonImageUncollapsed();

    private void ToggleCollapseButtonImage(bool isCollapsed) {

        if (isCollapsed) {
            SetButtonImageCollapsed();
        }else {
            SetButtonImageUncollapsed();
        }
    }

    public void CollapseButtonClick() {
        IsCollapsed = !isCollapsed;
    }
}
