using UnityEngine;

/// <summary>
/// Provides a base implementation of the <see cref="IHudIndicatorComponent"/> interface with is specialised on Ngui usage. 
/// </summary>
public abstract class HudIndicatorBaseComponentNgui : HudIndicatorBaseComponent
{
    /// <summary>
    /// When no component needs animation, the indicator's panel is marked static, which lets NGUI
    /// skip per-frame widget updates.
    /// </summary>
    public abstract bool RequiresAnimationNgui { get; }

    #region Common ("debris") Widget Functionality

    protected override void ApplyOpacity()
    {
        // Includes inactive children so that widgets shown later already carry the right alpha.
        UIWidget[] widgets = base.GetComponentsInChildren<UIWidget>(true);

        foreach (UIWidget widget in widgets)
        {
            widget.alpha = this.opacity;
        }
    }

    #endregion Common ("debris") Widget Functionality

}
