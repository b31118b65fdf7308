using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Provide types of combat guis (ugui and ngui) with common functionality.
/// </summary>
public abstract class HudIndicatorBase : MonoBehaviour
{
    /// <summary>
    /// Captured once per instance at construction, so SpaceCameraBase.CameraHelper must already
    /// exist when the indicator is created.
    /// </summary>
    protected readonly CameraHelper cameraHelper = SpaceCameraBase.CameraHelper;

    private ISpaceEntity target;

    protected List<IHudIndicatorComponent> hudIndicatorComponents = new List<IHudIndicatorComponent>();

    protected Transform cachedIndicatorTransform;

    /// <summary>
    /// Null means visibility has not been measured since the last reset. PositionUpdate then treats
    /// the first frame as a change, so enter or leave is always raised once.
    /// </summary>
    protected bool? isVisibleOnScreen;
    protected bool isTargetInFrontOfCamera;
    /// <summary>
    /// Declared here but never read or written in this class.
    /// </summary>
    protected bool? isBeyondMiniModeRange;

    protected bool isSelected;
    protected bool isMultiSelected;
    protected bool isActiveWaypoint;
    bool isDesignated;
    bool needsScreenBorderClamping;

    /// <summary>
    /// x is the inset from the left and right edges and y the inset from the top and bottom, in
    /// pixels. It stays zero unless a subclass sets it.
    /// </summary>
    protected Vector2 borderOffset = new Vector2(0f, 0f);

    /// <summary>
    /// Gets or sets the target.
    /// </summary>
    /// <value>The target.</value>
    public ISpaceEntity Target
    {
        get { return this.target; }
        // Setting the target also pushes it to every IReceivesTarget component and refreshes
        // visibility, so components must be registered before the target is assigned.
        set
        {
            this.target = value;
            this.InjectTargetToComponents();
            this.OnTargetInjection();
        }
    }

    /// <summary>
    /// Clears the target field directly, without the injection the Target setter does, so
    /// components keep their last injected target until a new one is set. Selection, waypoint and
    /// designation flags are not cleared here.
    /// </summary>
    public virtual void ResetStates()
    {
        this.isVisibleOnScreen = null;
        this.target = null;
        this.isTargetInFrontOfCamera = false;

        // Each component also resets its own flags and opacity, which pooled indicators rely on
        // when they are reused.
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.ResetStates();
        }
    }

    #region LifeCycle

    protected virtual void Awake()
    {
        this.cachedIndicatorTransform = base.transform;
        // Calls the virtual reset from Awake, so subclass overrides run before their own Awake has
        // set up fields.
        ResetStates();
    }

    /// <summary>
    /// Positions first so the components' late updates see this frame's screen state.
    /// </summary>
    public virtual void RemoteLateUpdate()
    {
        this.PositionUpdate();

        this.TriggerRemoteLateUpdates();
    }

    private void TriggerRemoteLateUpdates()
    {

        for (int i = 0; i < hudIndicatorComponents.Count; i++)
        {
            IRequiresLateUpdate requiresLateUpdate = this.hudIndicatorComponents[i] as IRequiresLateUpdate;
            if (requiresLateUpdate != null)
            {
                requiresLateUpdate.RemoteLateUpdate();
            }
        }

    }

    #endregion LifeCycle

    /// <summary>
    /// Positions the and rotate the indicator.
    /// </summary>
    public void PositionUpdate()
    {
        // The cached camera can be missing, for example after a scene change. Update refreshes it
        // before projecting.
        if (this.cameraHelper.CachedMainCam == null)
        {
            this.cameraHelper.Update();
        }

        Vector3 targetScreenPos = this.cameraHelper.CachedMainCam.WorldToScreenPoint(this.WorldPosition);
        // WorldToScreenPoint also returns a point for targets behind the camera, mirrored through
        // the center. This dot product tells the two cases apart.
        this.isTargetInFrontOfCamera = Vector3.Dot(this.cameraHelper.CachedMainCamForwardVector, this.WorldPosition - this.cameraHelper.CachedMainCameraPosition) > 0;
        bool? previousVisibility = this.isVisibleOnScreen;
        // A null previous value counts as not visible here; the HasValue check below still reports
        // the first measurement as a change.
        bool wasVisibleOnScreen = this.isVisibleOnScreen.GetValueOrDefault();

        bool? newVisibility = this.isVisibleOnScreen = this.isTargetInFrontOfCamera && this.IsInScreenArea(targetScreenPos); ;

        // Call enter/leave the screen as necessary.
        bool scrVisibilityChanged = wasVisibleOnScreen != newVisibility.GetValueOrDefault() || previousVisibility.HasValue != newVisibility.HasValue;
        if (scrVisibilityChanged)
        {
            if (this.isVisibleOnScreen.Value)
            {
                this.OnScreenEntered();
            }
            else
            {
                this.OnScreenLeft();
            }
        }

        // Re-querying every component is costly, so it is done only on a visibility change or
        // while a state that may need an edge arrow is active. Otherwise the last answer is kept.
        if (scrVisibilityChanged || isSelected || isMultiSelected || isActiveWaypoint || isDesignated)
        {
            needsScreenBorderClamping = hudIndicatorComponents.Exists(comp => comp.RequiresScreenBorderClamping());
        }

        // Update the indicator position and orientation.
        if (this.isVisibleOnScreen.Value || needsScreenBorderClamping)
        {
            this.UpdateIndicatorPositionAndOrientation(targetScreenPos);
        }
    }

    /// <summary>
    /// Updates the indicator position and orientation.
    /// </summary>
    /// <param name="unityScreenCoordinates">The screen-space coordinates that use the unity scheme.</param>
    protected abstract void UpdateIndicatorPositionAndOrientation(Vector3 unityScreenCoordinates);

    /// <summary>
    /// Gets a value indicating whether the target entity is in the screen area.
    /// </summary>
    /// <param name="targetScreenPos">Target screen position.</param>
    /// <returns>True if the target entity is in the screen area; false otherwise.</returns>
    protected abstract bool IsInScreenArea(Vector3 targetScreenPos);

    /// <summary>
    /// Injects the target to the components, if a component requires a target.
    /// </summary>
    protected virtual void InjectTargetToComponents()
    {
        foreach (IHudIndicatorComponent comp in hudIndicatorComponents)
        {
            IReceivesTarget receivesTarget = comp as IReceivesTarget;
            if (receivesTarget != null)
            {
                receivesTarget.OnTargetInjection(this.Target);
            }
        }
    }

    /// <summary>
    /// Returns the direction from screen center to the target as a fraction of a full turn in [0,
    /// 1). For example, a raw angle of -90 degrees gives -0.25, which wraps to 0.75.
    /// </summary>
    protected float GetIndicatorOrientation(Vector3 unityScreenCoordinates)
    {
        // Flips y into a top-down screen space before measuring the angle against up.
        Vector2 unityScreenCoordinatesV2 = new Vector2(unityScreenCoordinates.x, Screen.height - unityScreenCoordinates.y);
        Vector2 dir = (unityScreenCoordinatesV2 - new Vector2(Screen.width / 2f, Screen.height / 2f)).normalized;

        float orientation = float2.up.Angle(float2.FromV2(dir));
        orientation *= Mathf.Sign(float2.up.Cross(float2.FromV2(dir)));

        // A target behind the camera projects mirrored through the center, so the arrow is turned
        // half a turn. A raw 90 degrees becomes 270, which is 0.75.
        if (!this.isTargetInFrontOfCamera)
        {
            orientation += 180f;
        }
        orientation /= 360f;

        // Strips whole turns so that at most one more addition is needed to land in [0, 1).
        if (orientation > 1f)
        {
            orientation -= (int)orientation;
        }
        else if (orientation < -1f)
        {
            orientation += (int)orientation;
        }
        if (orientation < 0)
        {
            orientation++;
        }

        return orientation;
    }

    /// <summary>
    /// Calculates the an indicator position on the screen border,
    /// where the directional arrow shows to the currently selected target.
    /// </summary>
    /// <param name="orientation">Normalized orientation of the arrow (0 to 1).</param>
    /// <returns></returns>
    public Vector3 GetBorderClampedPosition(float orientation)
    {
        float scrWidth = Screen.width;
        float scrHeight = Screen.height;
        Vector3 newPoint = Vector3.zero;

        if ((orientation < 0.125f) || (orientation >= 0.875f))
        {
            // Covers 0 to 0.125, which maps to the center-to-right half of the edge. The 0.875 to
            // 1 part below maps to the left-to-center half.
            float normalizedOrientation = ((orientation) / 0.125f) * 0.5f + (0.5f);
            if (orientation >= 0.875f)
            {
                normalizedOrientation = ((orientation - 0.875f) / 0.125f) * 0.5f;
            }
            newPoint.x = borderOffset.y + (normalizedOrientation) * (scrWidth - (2 * borderOffset.y));
            newPoint.y = borderOffset.y;
        }
        else if ((orientation >= 0.125f) && (orientation < 0.375f))
        {
            float normalizedOrientation = (orientation - 0.125f) / 0.25f;
            newPoint.x = scrWidth - borderOffset.x;
            newPoint.y = borderOffset.x + (normalizedOrientation) * (scrHeight - (2 * borderOffset.x));
        }
        else if ((orientation >= 0.375f) && (orientation < 0.625f))
        {
            float normalizedOrientation = 1f - ((orientation - 0.375f) / 0.25f);
            newPoint.x = borderOffset.y + (normalizedOrientation) * (scrWidth - (2 * borderOffset.y));
            newPoint.y = scrHeight - borderOffset.y;
        }
        else
        {
            float normalizedOrientation = 1f - ((orientation - 0.625f) / 0.25f);
            newPoint.x = borderOffset.x;
            newPoint.y = borderOffset.x + (normalizedOrientation) * (scrHeight - (2 * borderOffset.x));
        }
        // The edge math is in top-down space; this converts it back to Unity's bottom-up screen y.
        newPoint.y = scrHeight - newPoint.y;

        return newPoint;
    }

    /// <summary>
    /// Try to get a hud indicator component of the type T.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="hudIndicatorComponent">out parameter of the queried hud indicator component.</param>
    /// <returns>True if the hud indicator component was available,</returns>
    public bool TryGetHudIndicatorComponent<T>(out T hudIndicatorComponent)
    {
        // Returns the first registered component assignable to T, in registration order.
        var result = this.hudIndicatorComponents.Find(compo => compo is T);
        if (result != null)
        {
            hudIndicatorComponent = (T)result;
            return true;
        }
        hudIndicatorComponent = default(T);
        return false;
    }

    /// <summary>
    /// Determines whether this instance has hud indicator component for the specified type T.
    /// </summary>
    /// <typeparam name="T">Type</typeparam>
    /// <returns>
    /// True if this instance has hud indicator component for the specified type; otherwise, false.
    /// </returns>
    public bool HasHudIndicatorComponent<T>()
    {
        return null != this.hudIndicatorComponents.Find(compo => compo is T);
    }

    /// <summary>
    /// Updates the arrow orientation.
    /// </summary>
    /// <param name="orientation">The orientation.</param>
    protected void UpdateArrowOrientation(float orientation)
    {
        foreach (IHudIndicatorComponent comp in hudIndicatorComponents)
        {
            IOutsideScreenArrow arrowComp = comp as IOutsideScreenArrow;
            if (arrowComp != null)
            {
                arrowComp.OnOrientationChanged(orientation);
            }
        }
    }

    /// <summary>
    /// Registers the hud indicator component. Must be called by the specific HudIndicator implementation.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="hudIndicatorComponent">The hud indicator component.</param>
    /// <returns>The registered hud indicator component.</returns>
    protected T RegisterHudIndicatorComponent<T>(T hudIndicatorComponent) where T : Component, IHudIndicatorComponent
    {
        // Renames the GameObject to the component type name, which keeps hierarchy names readable.
        hudIndicatorComponent.name = typeof(T).ToString();
        hudIndicatorComponents.Add(hudIndicatorComponent);
        return hudIndicatorComponent;
    }

    #region EventHandling

    /// <summary>
    /// Raises the scanner visibility change event.
    /// </summary>
    public void OnScannerVisibilityChange()
    {
        // Requires a target to be set; the range flag is read from the current target.
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnScannerVisibilityChange(this.Target.IsInMapRange);
        }
    }

    private void OnScreenEntered()
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnScreenEnter();
        }
    }

    private void OnScreenLeft()
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnScreenLeave();
        }
    }

    public void UpdateColoring()
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.UpdateColorAndAlpha();
        }
    }

    public abstract T AddHudIndicatorComponent<T>() where T : Component, IHudIndicatorComponent;

    /// <summary>
    /// Only forwards the state. isSelected is never set here, so it does not trigger the clamping
    /// re-check in PositionUpdate.
    /// </summary>
    public virtual void SetSelected(bool targetIsSelected)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnSelectionChange(targetIsSelected);
        }
    }

    public virtual void SetMultiSelected(bool isMultiSelected, ShipAbility ability)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnMultiTargetSelectionChange(isMultiSelected, ability);
        }
    }

    public void SetDesignated(bool isDesignated)
    {
        // Stored so PositionUpdate keeps re-checking whether border clamping is needed while the
        // target is designated.
        this.isDesignated = isDesignated;
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnDesignationChange(isDesignated);
        }
    }

    public void SetScanned(ItemCountable resource)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnScanned(resource);
        }
    }

    public void SetWaypointStatus(bool isWaypoint)
    {
        this.isActiveWaypoint = isWaypoint;
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            component.OnWaypointStatusChange(isWaypoint);
        }
    }

    #endregion EventHandling

    private void OnTargetInjection()
    {
        this.UpdateVisibility();
    }


    protected abstract Vector3 WorldPosition { get; }

    public abstract void SetOpacity(float opacity);

    /// <summary>
    /// Updates the visibility of the indicator.
    /// </summary>
    public abstract void UpdateVisibility();

    #region Options menu support

    protected abstract void EnableCombatGui(bool enable);

    public virtual void ApplyOptionsSetting(UserSetting userSetting, object data)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            if (component is IReceivesSetting)
            {
                IReceivesSetting receivesSetting = (IReceivesSetting)component;
                receivesSetting.ApplyOptionsSetting(userSetting, data);
            }
        }

        // data must be a bool for the CombatGui setting, otherwise the cast throws.
        if (userSetting == UserSetting.CombatGui)
        {
            this.EnableCombatGui((bool)data);
        }
    }

    #endregion Options menu support

    public virtual void ApplyInputBindings(InputBinder inputBinder)
    {
        foreach (IHudIndicatorComponent component in this.hudIndicatorComponents)
        {
            if (component is IReceivesInputBindings)
            {
                IReceivesInputBindings receivesInputBindings = (IReceivesInputBindings)component;
                receivesInputBindings.OnInputBinderInjection(inputBinder);
            }
        }
    }
}
