using UnityEngine;


/// <summary>
/// Provides a base implementation of the <see cref="IHudIndicatorComponent"/> interface.
/// </summary>
public abstract class HudIndicatorBaseComponent : MonoBehaviour, IHudIndicatorComponent
{
    /// <summary>
    /// Each component keeps its own copy of the indicator's states so that UpdateView can decide
    /// its look without querying the indicator.
    /// </summary>
    private bool inScannerRange;
    private bool inScreen;
    private bool inMiniModeRange;
    private bool isSelected;
    private bool isDesignated;
    private bool isActiveWaypoint;

    protected float opacity;

    int multiTargetCounter;

    protected HudIndicatorBase hudIndicator;

    #region LifeCycle

    protected virtual void Awake()
    {
        // Resets in Awake so a fresh component starts with the same defaults as a pooled one.
        this.ResetStates();
    }
    #endregion Lifecycle

    public void SetHudIndicator(HudIndicatorBase hudIndicator)
    {
        this.hudIndicator = hudIndicator;
    }

    /// <summary>
    /// Resets the states of this this component.
    /// </summary>
    public void ResetStates()
    {
        this.inScannerRange = false;
        this.inScreen = false;
        this.isSelected = false;
        this.isDesignated = false;
        this.isActiveWaypoint = false;
        this.opacity = 1f;
        // Multi-selection is counted, not flagged, because one target can be picked by several
        // abilities. It stays selected until each has released it.
        multiTargetCounter = 0;

        ResetComponentStates();
    }

    /// <summary>
    /// Gets a value indicating whether the target is currently in scanner range.
    /// </summary>
    /// <value><c>true</c> if the target is currently in scanner range; otherwise, <c>false</c>.</value>
    public bool InScannerRange
    {
        get { return this.inScannerRange; }
    }

    /// <summary>
    /// Gets a value indicating whether the target is currently fully on screen.
    /// </summary>
    /// <value><c>true</c> if the target is currently fully on screen; otherwise, <c>false</c>.</value>
    public bool InScreen
    {
        get { return this.inScreen; }
    }

    /// <summary>
    /// Gets a value indicating whether the the target is currently in a unzoomed range.
    /// </summary>
    /// <value><c>true</c> if the the target is currently in unzoomed range; otherwise, <c>false</c>.</value>
    public bool InMiniMode
    {
        get
        {
            // Selection overrides mini mode, so a selected target always shows the full indicator.
            return inMiniModeRange && !(IsSelected || IsMultiselected);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the hud indicator is currently selected.
    /// </summary>
    public bool IsSelected
    {
        get { return this.isSelected; }
    }

    protected bool IsMultiselected
    {
        get { return multiTargetCounter > 0; }
    }

    public bool IsDesignated
    {
        get
        {
            return isDesignated;
        }
    }

    public bool IsActiveWaypoint
    {
        get
        {
            return isActiveWaypoint;
        }
    }

    #region EventHandling

    /// <summary>
    /// Raises the on selection change event.
    /// </summary>
    /// <param name="targetIsSelected">if set to <c>true</c> then [target is selected].</param>
    public void OnSelectionChange(bool targetIsSelected)
    {
        this.isSelected = targetIsSelected;
        this.UpdateView();
    }


    /// <summary>
    /// Raises the on screen leave event.
    /// </summary>
    public void OnScreenLeave()
    {
        this.inScreen = false;
        this.UpdateView();
    }

    /// <summary>
    /// Raises the on screen enter event.
    /// </summary>
    public void OnScreenEnter()
    {
        this.inScreen = true;
        this.UpdateView();
    }

    /// <summary>
    /// Raises the scanner visibility change event.
    /// </summary>
    /// <param name="targetIsInScannerRange">if set to <c>true</c> the target is in scanner range; otherwise if set to <c>false</c> the target is out of scanner range.</param>
    public virtual void OnScannerVisibilityChange(bool targetIsInScannerRange)
    {
        this.inScannerRange = targetIsInScannerRange;
        this.UpdateView();
    }

    /// <summary>
    /// Raises the mini mode change event.
    /// </summary>
    /// <param name="inMiniMode">if set to <c>true</c> the target is in mini mode range; otherwise, <c>false</c>.</param>
    public void OnMiniModeChange(bool inMiniMode)
    {
        this.inMiniModeRange = inMiniMode;
        this.UpdateView();
    }

    /// <summary>
    /// Raises the scanning change event.
    /// </summary>
    /// <param name="resource">if not null the target has been scanned.</param>
    public virtual void OnScanned(ItemCountable resource)
    {
        // components do not have to react to a scan
    }

    /// <summary>
    /// Raises the event whether the target has become the active waypoint or not.
    /// </summary>
    /// <param name="targetIsActiveWaypoint">if set to <c>true</c> the target is the active waypoint; otherwise if set to <c>false</c> the target is not the active waypoint.</param>
    public void OnWaypointStatusChange(bool targetIsActiveWaypoint)
    {
        this.isActiveWaypoint = targetIsActiveWaypoint;
        this.UpdateView();
    }

    public void OnDesignationChange(bool targetIsDesignated)
    {
        this.isDesignated = targetIsDesignated;
        this.UpdateView();
    }

    /// <summary>
    /// Every true call must be matched by a false call, or the counter, and with it
    /// IsMultiselected, stays off.
    /// </summary>
    public virtual void OnMultiTargetSelectionChange(bool isAbilityTarget, ShipAbility ability)
    {
        if (isAbilityTarget)
        {
            multiTargetCounter++;
        }
        else
        {
            multiTargetCounter--;
        }
        UpdateView();
    }
    #endregion EventHandling

    /// <summary>
    /// Resets component specific states.
    /// </summary>
    protected abstract void ResetComponentStates();

    /// <summary>
    /// Updates the colors and alpha values.
    /// </summary>
    public void UpdateColorAndAlpha()
    {
        // Coloring is set first, because setting a color may overwrite alpha, which ApplyOpacity
        // then restores.
        this.SetColoring();
        this.ApplyOpacity();
    }

    /// <summary>
    /// Changes the opacity.
    /// </summary>
    /// <param name="alpha">The alpha.</param>
    public void ChangeOpacity(float alpha)
    {
        this.opacity = alpha;
        this.ApplyOpacity();
    }

    /// <summary>
    /// Sets the colors.
    /// </summary>
    protected abstract void SetColoring();

    /// <summary>
    /// Polled by HudIndicatorBase.PositionUpdate to decide whether an off-screen indicator is drawn
    /// at the screen edge.
    /// </summary>
    public abstract bool RequiresScreenBorderClamping();

    protected abstract void UpdateView();

    /// <summary>
    /// Applies to the opacity.
    /// </summary>
    protected abstract void ApplyOpacity();
}
