public interface ISpaceCameraBehavior
{
    // True while the behavior steers the ship view itself, so the ship controls stand aside.
    bool BlocksControls { get; }

    SpaceCameraParameters CalculateCurrentCameraParameters();

    void LateUpdate();
}
