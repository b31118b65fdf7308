// A part of a HUD indicator (bracket, text, bars...) that the indicator tells about its target's
// state changes.
public interface IHudIndicatorComponent
{
    void SetHudIndicator(HudIndicatorBase hudIndicator);

    void ResetStates();

    void OnSelectionChange(bool targetIsSelected);

    void OnScreenLeave();

    void OnScreenEnter();

    void OnScannerVisibilityChange(bool targetIsInScannerRange);

    void OnMiniModeChange(bool inMiniMode);

    void OnScanned(ItemCountable resource);

    void OnWaypointStatusChange(bool targetIsActiveWaypoint);

    void OnDesignationChange(bool targetIsDesignated);

    void OnMultiTargetSelectionChange(bool isAbilityTarget, ShipAbility ability);

    void UpdateColorAndAlpha();

    bool RequiresScreenBorderClamping();
}
