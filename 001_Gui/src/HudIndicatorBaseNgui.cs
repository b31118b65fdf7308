/*
 * Places one NGUI indicator on screen each frame for its target. Awake gives the indicator its own
 * UIPanel and border margin. LateUpdate drives RemoteLateUpdate, which first decides whether the
 * panel may treat its widgets as static and then lets the base class reposition the indicator and
 * update its components. Positioning maps Unity screen pixels into the UIRoot's local space,
 * clamping off-screen targets to the screen border.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Provide NGUI combat guis with common functionality.
/// </summary>
public abstract class HudIndicatorBaseNgui : HudIndicatorBase
{

    protected UIRoot uiRoot;
    private UIPanel uiPanel;

    #region LifeCycle

    /// <summary>
    /// base.Awake must run first because it caches the transform and resets state before the panel
    /// and root are set up here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        uiPanel = base.gameObject.AddComponent<UIPanel>();
        uiPanel.depth = this.PanelDepth;
        uiRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        // This margin keeps border-clamped indicators 25 pixels inside each screen edge when
        // GetBorderClampedPosition computes their position.
        borderOffset = new Vector2(25f, 25f);
    }

    protected void LateUpdate()
    {
        RemoteLateUpdate();
    }

    /// <summary>
    /// The panel's widgets are marked static only when no NGUI component reports that it needs
    /// animation, so animated components still get their widgets updated.
    /// </summary>
    public override void RemoteLateUpdate()
    {
        // Whether internal widget changes are possible that might change batching

        uiPanel.widgetsAreStatic = !hudIndicatorComponents.Exists(comp => comp is HudIndicatorBaseComponentNgui && ((HudIndicatorBaseComponentNgui)comp).RequiresAnimationNgui);

        base.RemoteLateUpdate();
    }

    #endregion LifeCycle

    /// <summary>
    /// NGUITools.AddChild creates a child object carrying the component, and registration appends
    /// it to the list every broadcast walks.
    /// </summary>
    public override T AddHudIndicatorComponent<T>()
    {
        T childComp = NGUITools.AddChild<T>(base.transform.gameObject);
        this.RegisterHudIndicatorComponent(childComp);
        return childComp;
    }

    #region Physical Position and rotation

    /// <summary>
    /// Updates the indicator position and orientation.
    /// </summary>
    /// <param name="unityScreenCoordinates">The screen-space coordinates that use the unity scheme.</param>
    protected override void UpdateIndicatorPositionAndOrientation(Vector3 unityScreenCoordinates)
    {
        Vector3 indicatorScreenPos;

        // PositionUpdate assigns isVisibleOnScreen before calling this method, so Value is set
        // here.
        if (this.isVisibleOnScreen.Value)
        {
            indicatorScreenPos = unityScreenCoordinates;
        }
        else
        {
            // An off-screen target yields an orientation from 0 to 1, which turns the arrow
            // components and picks the border point.
            float orientation = base.GetIndicatorOrientation(unityScreenCoordinates);
            this.UpdateArrowOrientation(orientation);
            indicatorScreenPos = this.GetBorderClampedPosition(orientation);
        }

        // NGUI positions are relative to the screen centre, and the scale is at least 1. With
        // manualHeight 1080 on a 720-pixel-high screen the scale is 1.5, so a point 200 pixels
        // right of centre ends up at local x 300.
        Vector3 center = indicatorScreenPos - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        float adjustedScale = Mathf.Max(1f, (float)this.uiRoot.manualHeight / (float)Screen.height);
        Vector3 adjustedPos = center * adjustedScale;

        Vector3 halfPixelOffset = 0.5f * Vector3.one;               // This is added to prevent bleeding due to NGUI's bug with fractional pixels
        this.cachedIndicatorTransform.localPosition = adjustedPos + halfPixelOffset;
    }

    protected override bool IsInScreenArea(Vector3 targetScreenPos)
    {
        // The bounds are strict, so a target exactly on an edge pixel counts as off screen; the
        // in-front-of-camera test is done by the caller.
        return targetScreenPos.x > 0f
            && targetScreenPos.x < Screen.width
            && targetScreenPos.y > 0f
            && targetScreenPos.y < Screen.height;
    }

    #endregion Physical Position and rotation

    /// <summary>
    /// Only components derived from the NGUI base class receive the new alpha; other registered
    /// components are skipped.
    /// </summary>
    public override void SetOpacity(float alpha)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            HudIndicatorBaseComponentNgui ngHudComponent = component as HudIndicatorBaseComponentNgui;
            if (ngHudComponent != null)
            {
                ngHudComponent.ChangeOpacity(alpha);
            }
        }
    }

    protected override void EnableCombatGui(bool enable)
    {
        // Disabling the panel stops the indicator's widgets from being drawn while the components
        // and their state remain.
        uiPanel.enabled = enable;
    }

    #region Ngui Specific

    /// <summary>
    /// Subclasses can override this depth to change where the indicator's panel sorts.
    /// </summary>
    protected virtual int PanelDepth { get { return -9999; } }

    #endregion

}
