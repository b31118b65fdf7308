/*
 * Abstract base for the space camera: it holds the zoom state in static fields, the active camera
 * mode and the current ISpaceCameraBehavior, and turns mouse-wheel, key and joystick input into
 * zoom steps or behavior changes. Zoom is stored as fractions in [0,1] of the range between
 * ZoomDistanceMin and ZoomDistanceMax, and the distance properties convert to and from world
 * units. Because of this, a camera card that changes the range rescales the distances but keeps
 * the fractions. Input only moves wantedZoomPercentage, which the chase and orbit behaviors read
 * as WantedZoomDistance each frame. The value is sent as a user setting five seconds after the
 * last zoom step, and behavior swaps go through SetCurrentBehavior, which broadcasts the change.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public abstract class SpaceCameraBase : MonoBehaviour, InputListener
{
    protected Animation CameraAnimation;
    protected CameraMode CurrentCameraMode;

    /// <summary>
    /// Static, so the card set on any camera instance is the one GetCameraCard returns.
    /// </summary>
    protected static CameraCard cameraCard;
    protected ISpaceCameraBehavior currentBehavior;
    public static CameraHelper CameraHelper = new CameraHelper();

    // For all things zoom
    [SerializeField, Tooltip("Minimal distance the camera gets zoomed in")]
    protected static float ZoomDistanceMin = 5f;
    [SerializeField, Tooltip("Maximal distance the camera gets zoomed out")]
    protected static float ZoomDistanceMax = 100f;
    [SerializeField, Tooltip("How fast the camera zooms (*/sec)")]
    protected static float ZoomSpeed;

    /// <summary>
    /// Current zoom as a fraction of ZoomRange: 0 means ZoomDistanceMin and 1 means
    /// ZoomDistanceMax.
    /// </summary>
    private static float zoomPercentage = 0.15f;
    protected float ZoomDampVelocity;
    /// <summary>
    /// Target zoom fraction that Zoom moves and clamps to [0,1].
    /// </summary>
    protected static float wantedZoomPercentage = 0.3f;

    private BackgroundCameraManager backgroundCameraManager;

    public static MouseWheelBinding MouseWheel { get; set; }

    public static bool AdvancedFlightControls { get; set; }


    public static float ZoomDistance
    {
        get { return ZoomPercentage2AbsDist(zoomPercentage); }
        set { zoomPercentage = ZoomDist2Percentage(value); }
    }

    public static float WantedZoomDistance
    {
        get { return ZoomPercentage2AbsDist(wantedZoomPercentage); }
        set { wantedZoomPercentage = ZoomDist2Percentage(value); }
    }

    private static float ZoomDist2Percentage(float zoomDistance)
    {
        var current = Mathf.Max(0, zoomDistance - ZoomDistanceMin);
        // A zero range maps every distance to 1, which avoids a division by zero. Distances below
        // the minimum map to 0, and distances beyond the maximum map to 1. Example: with min 5 and
        // max 100, a distance of 52.5 gives 47.5/95 = 0.5.
        return ZoomRange == 0f ? 1f : Mathf.Clamp01(current/ZoomRange);
    }

    private static float ZoomPercentage2AbsDist(float percentage)
    {
        // Inverse of ZoomDist2Percentage: with min 5 and max 100, 0.5 gives 52.5. The fraction is
        // not clamped here, so callers must pass values already in [0,1].
        return ZoomDistanceMin + ZoomRange*percentage;
    }

    protected static float ZoomRange
    {
        // Clamped at 0, so a card whose max is below its min yields a zero range instead of a
        // negative one.
        get { return Mathf.Max(0, ZoomDistanceMax - ZoomDistanceMin); }
    }

    public static float ZoomPercentage
    {
        get { return zoomPercentage; }
        set { zoomPercentage = Mathf.Clamp01(value); }
    }

    public ISpaceCameraBehavior CurrentBehavior
    {
        get { return currentBehavior; }
    }

    protected void SetCurrentBehavior(ISpaceCameraBehavior newBehavior)
    {
        // The message is sent while the field still holds the old behavior. The mediator reacts by
        // replacing the behavior registered with the input dispatcher.
        FacadeFactory.GetInstance()
            .SendMessage(new SpaceCameraBehaviorChangeMessage(currentBehavior, newBehavior));
        currentBehavior = newBehavior;
    }


    public abstract List<CameraMode> GetSupportedCameraModes();

    public bool SupportsCamMode(CameraMode cameraMode)
    {
        return GetSupportedCameraModes().Contains(cameraMode);
    }

    public virtual void SetCameraMode(CameraMode cameraMode)
    {
        // An unsupported request keeps the current mode. If the current mode is also unsupported,
        // as before any mode is set, the first supported mode is taken, so the supported list must
        // be non-empty.
        if (!SupportsCamMode(cameraMode))
        {
      // Initially no mode has been set, so fall back to the first supported one
      if (!SupportsCamMode(CurrentCameraMode))
      {
                CurrentCameraMode = GetSupportedCameraModes()[0];
            }
            return;
        }

        CurrentCameraMode = cameraMode;
    }

    protected virtual void InitCam()
    {
        // Default zoom step per input; SetCameraCard lowers it to 0.1.
        ZoomSpeed = 3f;
    }

    protected virtual void Awake()
    {
        // Registers the main camera with the background camera manager before InitCam, which
        // subclasses can override.
        backgroundCameraManager = BackgroundCameraManager.Instance();

        backgroundCameraManager.SetActiveCam(Camera.main);
        InitCam();
    }

    protected void Start()
    {
    }

    protected virtual void Update()
    {
        CameraHelper.Update();
    }

    protected virtual void LateUpdate()
    {
    }

    public virtual void SetCameraCard(CameraCard camCard)
    {
        cameraCard = camCard;
        ZoomDistanceMin = cameraCard.MinZoom;
        ZoomDistanceMax = cameraCard.MaxZoom;
        ZoomSpeed = 0.1f;
        // The fractions survive the range change, so the same zoom fraction maps to new distances.
        // Setting wanted to current drops any pending zoom target, and a ZoomSpeed of 0.1 makes
        // each key step move 10% of the range.
        wantedZoomPercentage = zoomPercentage;
    }

    public static CameraCard GetCameraCard()
    {
        return cameraCard;
    }

    public void AdjustScroll(ScrollDirection direction)
    {
        if (direction == ScrollDirection.In)
        {
            Zoom(-1);
        }
        else if (direction == ScrollDirection.Out)
        {
            Zoom(1);
        }
    }

    protected void Zoom(float sign)
    {
        // sign is ±1 for keys and is scaled by frame time for the wheel. With ZoomSpeed 0.1, a key
        // step from 0.3 gives 0.4.
        wantedZoomPercentage = Mathf.Clamp(wantedZoomPercentage + sign*ZoomSpeed, 0f, 1f);

        // Restarting the invoke means the setting is sent once, 5 seconds after the last zoom
        // step. Invoke looks the method up by its name string, so SaveZoomPercentage must keep
        // that name.
        CancelInvoke("SaveZoomPercentage");
        Invoke("SaveZoomPercentage", 5f);
    }

    private void SaveZoomPercentage()
    {
        // Stores the wanted fraction, not the current one, as the CameraZoom setting.
        FacadeFactory.GetInstance()
            .SendMessage(new ChangeSettingMessage(UserSetting.CameraZoom, wantedZoomPercentage, true));
    }

    protected void ApplyCameraParameters(SpaceCameraParameters spaceCameraParameters)
    {
        // The field of view goes to Camera.main, while rotation and position go to this
        // component's transform.
        ApplyFOV(spaceCameraParameters.Fov);
        ApplyRotation(spaceCameraParameters.CamRotation);
        ApplyPosition(spaceCameraParameters.CamPosition);
    }

    private void ApplyFOV(float fov)
    {
        Camera.main.fieldOfView = fov;
    }

    private void ApplyRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    private void ApplyPosition(Vector3 position)
    {
        transform.position = position;
    }

    public virtual void OnHitted()
    {
    }

    public virtual bool OnMouseScrollDown()
    {
        // Scrolling down zooms out with a positive sign and scrolling up zooms in; both report the
        // event as handled.
        OnMouseScroll(1);
        return true;
    }

    public virtual bool OnMouseScrollUp()
    {
        OnMouseScroll(-1);
        return true;
    }

    public void OnMouseScroll(float sign)
    {
        bool key = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        // Scaled so one wheel notch at 60 fps is a step of 1; at 30 fps the same notch becomes a
        // step of 2.
        sign *= Time.deltaTime * 60;
        // == binds tighter than ^. The camera zooms when the wheel is bound to thrust and Shift is
        // held, or when it is not bound to thrust and Shift is released.
        if (MouseWheel == MouseWheelBinding.Thrust ^ !key)
        {
            Zoom(sign);
        }
    }

    public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        // Claims the zoom keys on press; the zoom step itself is applied on release in OnKeyUp.
        return action == Action.ZoomIn || action == Action.ZoomOut;
    }

    public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (action == Action.ZoomIn)
        {
            AdjustScroll(ScrollDirection.In);
            return true;
        }

        if (action == Action.ZoomOut)
        {
            AdjustScroll(ScrollDirection.Out);
            return true;
        }

        return false;
    }

    public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        // Inputs count only if they exceed both the joystick dead zone and 0.05.
        var minimalAngle = Mathf.Max(0.05f, JoystickSetup.DeadZone);

        switch(action)
        {
          case Action.JoystickLookLeft:
          case Action.JoystickLookRight:
          case Action.JoystickLookUp:
          case Action.JoystickLookDown:
            // The first look deflection switches to the joystick orbit behavior. It then hands
            // that behavior this same input, so the initial deflection is not lost.
            if( Mathf.Abs(magnitude) > minimalAngle && !(currentBehavior is SpaceCameraBehaviorGeneralOrbitJoystick) )
            {
                var behavior = new SpaceCameraBehaviorGeneralOrbitJoystick();
                SetCurrentBehavior(behavior);
                behavior.OnJoystickAxesInput(triggerCode, modifierCode, action, magnitude, delta, isAxisInverted);
            }
            break;

          default:
            if( Mathf.Abs(magnitude) > minimalAngle && (currentBehavior is SpaceCameraBehaviorGeneralOrbitJoystick) )
            {
                // Any other axis input while orbiting re-applies the current mode through the
                // virtual SetCameraMode; in this class that only reassigns CurrentCameraMode.
                SetCameraMode(CurrentCameraMode);
            }
            break;
        }

        // Returns false in every case.
        return false;
    }

    public virtual void OnTargetChanged(ISpaceEntity newTarget)
    {
    }

    public abstract bool OnMouseDown(float2 mousePosition, KeyCode mouseKey);

    public abstract bool OnMouseUp(float2 mousePosition, KeyCode mouseKey);

    public abstract void OnMouseMove(float2 mousePosition);

    #region Nested Types

    public enum CameraMode
    {
        Target = 0,
        Chase = 1,
        Free = 2,
        Nose = 3
    }

    public enum ScrollDirection
    {
        In = 0,
        Out = 1
    }

    #endregion

    public abstract bool HandleMouseInput { get; }
    public abstract bool HandleKeyboardInput { get; }
    public abstract bool HandleJoystickAxesInput { get; }
}
