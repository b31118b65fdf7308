/*
 * Nose camera placed on the player ship's front, half its bound length ahead of the center, using
 * the ship's rotation and the main camera's current field of view.
 */
using UnityEngine;

public class SpaceCameraBehaviorStrikesNose : SpaceCameraBehaviorBase
{
    float zoomDistance;

    public SpaceCameraBehaviorStrikesNose()
    {
        zoomDistance = SpaceCameraBase.WantedZoomDistance;
    }

    public override SpaceCameraParameters CalculateCurrentCameraParameters()
    {
        zoomDistance = Mathf.Lerp(zoomDistance, SpaceCameraBase.WantedZoomDistance, Time.deltaTime*5f);

        Quaternion rotation = PlayerShip.Rotation;
        // A bounds.z of 20 puts the camera 10 units ahead of the ship center.
        var shipSize = PlayerShip.ShipBounds.z / 2;
        Vector3 camPosition = PlayerShip.Position + PlayerShip.Rotation * new Vector3(0, 0, shipSize);

        float fov = Camera.main.fieldOfView;

        var p = new SpaceCameraParameters
        {
            Fov = fov,
            CamPosition = camPosition,
            CamRotation = rotation
        };
        return p;
    }

    public override bool BlocksControls
    {
        get { return false; }
    }

    public override bool ShowStrikesHud
    {
        get { return true; }
    }
}
