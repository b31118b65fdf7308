/*
 * Mouse-driven orbit around the player ship: dragging with the left button adds yaw and pitch
 * relative to the ship's rotation. The camera sits 4.4 units up and behind at the wanted zoom plus
 * a captured offset, and ship controls are blocked while this behavior is active.
 */
using UnityEngine;

public class SpaceCameraBehaviorStrikesOrbit : SpaceCameraBehaviorBase
{
    float x; //keep track of the x-axis changes from mouse movement
    float y; //keep track of the y-axis changes from mouse movement
    readonly float cameraOffset;

    bool leftMouseDown;

    public SpaceCameraBehaviorStrikesOrbit()
    {
        // Keeps the present distance beyond the wanted zoom, never below 0, so switching in causes
        // no jump; the offset is 0 when there is no ship.
        cameraOffset = PlayerShip != null 
            ? Mathf.Max((PlayerShip.Position - CamPosition).magnitude - SpaceCameraBase.WantedZoomDistance, 0) 
            : 0;
        // Starts out dragging, so a button already held when the behavior is created keeps
        // rotating until it is released.
        leftMouseDown = true;
    }
   
    public override SpaceCameraParameters CalculateCurrentCameraParameters()
    {
        if( Input.GetMouseButtonDown(0) )
        {
            // A press over a GUI element, or while a modal window is open, does not start a drag.
            leftMouseDown = ! (GUIManager.MouseOverAnyGuiElement || GUIManager.ModalNguiWindowOpened);
        } 
        else if( Input.GetMouseButtonUp(0) )
        {
            leftMouseDown = false;
        }

        if( leftMouseDown )
        { 
			x += Input.GetAxis ("Mouse X") * 5f;
            // Mouse X turns five times per axis unit and Mouse Y half that; Mouse Y is subtracted,
            // so moving the mouse up pitches with a negative angle.
            y -= Input.GetAxis("Mouse Y") * 2.5f;            
        }
        
        Quaternion rotation = PlayerShip.Rotation * Quaternion.Euler (y, x, 0);
        Vector3 position = rotation * new Vector3 (0, 4.4f, -cameraOffset-SpaceCameraBase.WantedZoomDistance) + PlayerShip.Position;

        return new SpaceCameraParameters
        {
            Fov = Fov,
            CamPosition = position,
            CamRotation = rotation
        };
    }

    public override KeyCode SelectionMouseButton
    {
        get { return KeyCode.Mouse0; }
    }

    public override bool BlocksControls
    {
        get { return true; }
    }

    public override bool ShowStrikesHud
    {
        get { return false; }
    }
}
