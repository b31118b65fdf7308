using UnityEngine;


/// <summary>
/// Provides a base implementation of the <see cref="IHudIndicatorComponent"/> interface which is specialized for Ugui usage.
/// </summary>
public abstract class HudIndicatorBaseComponentUgui : HudIndicatorBaseComponent
{

    #region Common ("debris") Widget Functionality

    protected HudIndicatorBaseUgui HudIndicator
    {
        get
        {
            // The cast throws if the component was attached to a non-Ugui indicator.
            return (HudIndicatorBaseUgui)hudIndicator;
        }
    }
    #endregion Common ("debris") Widget Functionality

    protected override void ApplyOpacity()
    {
        // Includes inactive children so hidden widgets get the alpha too.
        UIWidget[] widgets = base.GetComponentsInChildren<UIWidget>(true);

        foreach (UIWidget widget in widgets)
        {
            widget.alpha = this.opacity;
        }
    }

}
