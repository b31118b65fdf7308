/*
 * Shared base for camera behaviors. Each subclass computes SpaceCameraParameters per frame, and
 * this class supplies live reads of the main camera pose and the player ship, a default field of
 * view of 60, and input handlers that ignore all input and return false.
 */
using UnityEngine;

public abstract class SpaceCameraBehaviorBase : ISpaceCameraBehavior, InputListener
{
    public Vector3 CamPosition
    {
        // Read from Camera.main on every access, so the values reflect the last parameters
        // applied.
        get { return Camera.main.transform.position; }
    }

    public Quaternion CamRotation
    {
        get { return Camera.main.transform.rotation; }
    }

    public PlayerShip PlayerShip
    {
        // Looked up through the current level on every access; no reference is kept.
        get { return SpaceLevel.GetLevel().GetPlayerShip(); }
    }

    public abstract SpaceCameraParameters CalculateCurrentCameraParameters();

    public abstract bool BlocksControls { get; }
    public abstract bool ShowStrikesHud { get; }

    protected float Fov = 60f;

    public virtual void LateUpdate()
    {
    }

    protected float ExactMovementUpdateDeltaTime()
    {
        // Casts the ship's movement controller to IPlayerMovementController, so a controller of
        // another type throws here. The double result is narrowed to float.
        return (float)((IPlayerMovementController)this.PlayerShip.MovementController).MovementUpdateDeltaTime;
    }

#region InputListener

    public virtual KeyCode SelectionMouseButton
    {
        get { return KeyCode.Mouse0; }
    }

    public virtual bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public virtual bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public virtual void OnMouseMove(float2 mousePosition)
    {
    }

    public virtual bool OnMouseScrollDown()
    {
        return false;
    }

    public virtual bool OnMouseScrollUp()
    {
        return false;
    }

    public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        return false;
    }

    public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        return false;
    }

    public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }

    public virtual bool HandleMouseInput
    {
        get { return true; }
    }

    public virtual bool HandleKeyboardInput
    {
        get { return true; }
    }

    public virtual bool HandleJoystickAxesInput
    {
        get { return true; }
    }

#endregion
}
