/*
 * Camera behavior that orbits a point just above the player ship from joystick look input. The
 * constructor captures the camera's present distance and orientation, so switching to it causes no
 * jump. Each frame it accumulates look angles, places the camera on a sphere around the focus
 * point and eases the captured rotation offset away.
 */
using UnityEngine;

public class SpaceCameraBehaviorGeneralOrbitJoystick : SpaceCameraBehaviorBase
{
    float x; //keep track of the x-axis changes from joystick look input
    float y; //keep track of the y-axis changes from joystick look input
    float offsetAngle;

    Quaternion baseRotation;
    Quaternion rotationOffset;

    JoystickLookAroundInputs joystickLookInput;
    float zoomDiff;
    
    public SpaceCameraBehaviorGeneralOrbitJoystick()
    {
        joystickLookInput = new JoystickLookAroundInputs();

        // Gap between the wanted zoom and the actual distance, so the first frame keeps the
        // present distance and later zoom changes shift it by the same amount.
        zoomDiff = SpaceCameraBase.WantedZoomDistance - (FocusPoint - CamPosition).magnitude;
        baseRotation = Quaternion.LookRotation(FocusPoint - CamPosition, CamRotation * Vector3.up);
        // baseRotation * rotationOffset equals the current camera rotation, so the first frame
        // matches it exactly.
        rotationOffset = Quaternion.Inverse(baseRotation) * CamRotation; 
    }

    Vector3 FocusPoint
    {
        get
        {
            // Aims a fifth of the ship's bound height above its center; a bounds.y of 10 puts the
            // focus 2 units up.
            Vector3 upvec = PlayerShip.Rotation*Vector3.up*PlayerShip.ShipBounds.y *0.2f;
            return PlayerShip.Position+upvec;
        }
    }
    
    public override SpaceCameraParameters CalculateCurrentCameraParameters()
    {
        Vector2 lookInputs = joystickLookInput.GetLookInputs();

        x += lookInputs.x * 1.5f;
        y += lookInputs.y * 1.5f;
        Quaternion rotation = baseRotation * Quaternion.Euler(y,x, 0);
        Vector3 position = rotation * (Vector3.forward * -(SpaceCameraBase.WantedZoomDistance - zoomDiff)) + FocusPoint;
        rotation = rotation * rotationOffset;
        // Eases the offset toward identity by 3.5 × deltaTime per frame, until the camera looks
        // straight at the focus point.
        rotationOffset = Quaternion.Lerp(rotationOffset, Quaternion.identity, Time.deltaTime * 3.5f);
        
        Fov = Camera.main.fieldOfView;

        return new SpaceCameraParameters
        {
            Fov = Fov,
            CamPosition = position,
            CamRotation = rotation
        };
    }

    public override bool BlocksControls
    {
        get { return false; }
    }

    public override bool ShowStrikesHud
    {
        get { return false; }
    }

    public override KeyCode SelectionMouseButton
    {
        get { return KeyCode.Mouse0; }
    }

    public override bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        // Values inside the dead zone become 0, so a resting stick stops the orbit.
        if( Mathf.Abs(magnitude) < JoystickSetup.DeadZone )
        {
            magnitude = 0;
        }

        if( JoystickLookAroundInputs.ActionIsJoystickLookInput( action ) )
        {
            joystickLookInput.UpdateInputValue( action, magnitude );
        }
        return base.OnJoystickAxesInput(triggerCode, modifierCode, action, magnitude, delta, isAxisInverted);
    }
}
