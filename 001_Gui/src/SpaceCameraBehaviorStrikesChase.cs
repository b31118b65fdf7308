/*
 * Chase camera for the strikes view that follows behind and above the player ship, pulling back
 * farther and following tighter as speed grows. It looks at where the ship's forward line meets a
 * sphere around the camera. The sphere's radius tracks the distance to the selected target, or to
 * a point 1000 units ahead when there is none. A rotation error captured when the focus changes is
 * blended out over two seconds, so target switches turn smoothly. Position is smoothed by
 * SuperSmoothLerp, which needs the previous frame's target kept in wantedPositionOld.
 */
using System;
using UnityEngine;

public class SpaceCameraBehaviorStrikesChase : SpaceCameraBehaviorBase
{
    const float PROJECTION_SPHERE_RADIUS_DEFAULT = 1000f;

    Vector3 wantedPositionOld = Vector3.zero;

    float backOffsetTargetFactor;
    float backOffsetCurrentFactor;

    float projectionSphereRadius = PROJECTION_SPHERE_RADIUS_DEFAULT;
    float camLerpCurrentFactor = 5f;

    Quaternion focusError = Quaternion.identity;    /* for mountpoint with rotation offset; error between target focus and actual focus */
    /// <summary>
    /// Time of the last focus change; it drives the blend-out of focusError.
    /// </summary>
    float focusToTargetStartupTime;

    ISpaceEntity currentTarget;

    public SpaceCameraBehaviorStrikesChase()
    {
        UpdateTargetFocus();

        try
        {
            // If reading the camera throws, smoothing starts from the origin.
            wantedPositionOld = CamPosition;
        }
        catch
        {
            wantedPositionOld = Vector3.zero;
        }
    }

    public void OnTargetChanged(ISpaceEntity newTarget)
    {
        currentTarget = newTarget;
        UpdateTargetFocus();
    }

    void UpdateTargetFocus()
    {

        // Resetting the start time restarts the two-second blend for the new focus.
        focusToTargetStartupTime = Time.time;
        PlayerShip playerShip = SpaceLevel.GetLevel().GetPlayerShip();

        if (playerShip == null)
        {
            focusError = Quaternion.identity;
            return;
        }

        Vector3 camFocusPoint;
        CalculateLookAtPoint(out camFocusPoint);

        Quaternion wantedCamRotation = Quaternion.LookRotation(camFocusPoint - CamPosition, DetermineCameraUpVector(playerShip, Camera.main.transform.rotation));
        // Rotation that turns the new look direction into the current camera rotation, so the view
        // starts where it is and then eases to the new focus.
        focusError = Quaternion.Inverse(wantedCamRotation) * CamRotation;
    }
    
    public override SpaceCameraParameters CalculateCurrentCameraParameters()
    {
        PlayerShip playerShip = SpaceLevel.GetLevel().GetPlayerShip();

        var delta = ExactMovementUpdateDeltaTime();
        var speed = playerShip.MovementController.CurrentSpeed;

        // At speed 165 the camera pulls back 25 extra units; at 66 it pulls back 10. Mathf.Lerp
        // clamps delta to [0,1].
        backOffsetTargetFactor = speed/165f*25f;
        backOffsetCurrentFactor = Mathf.Lerp(backOffsetCurrentFactor, backOffsetTargetFactor, delta);

        var lerpTargetFactor = speed/165f*20f;
        // Follow rate: speed 66 gives 8, which is raised to at least 12 while strafing and to at
        // least 3 otherwise. camLerpCurrentFactor starts at 5 and is only lerped toward such
        // values, so it stays at 3 or above, and SuperSmoothLerp's divisor stays away from zero.
        lerpTargetFactor = playerShip.IsStrafing ? Mathf.Max(12, lerpTargetFactor) : Mathf.Max(3, lerpTargetFactor);
        camLerpCurrentFactor = Mathf.Lerp(camLerpCurrentFactor, lerpTargetFactor, delta);
        
        // In ship space: 4.4 units up, and behind by WantedZoomDistance plus the speed offset.
        Vector3 wantedPositionNew = playerShip.Position + playerShip.Rotation 
                                * (Vector3.back * (SpaceCameraBase.WantedZoomDistance + backOffsetCurrentFactor) + 4.4f*Vector3.up);
        Vector3 wantedPosition = SuperSmoothLerp(CamPosition, wantedPositionOld, wantedPositionNew, delta, camLerpCurrentFactor);
        
        Vector3 camFocusPoint;
        CalculateLookAtPoint(out camFocusPoint);

        Quaternion wantedCamRotation = Quaternion.LookRotation(camFocusPoint - wantedPosition, DetermineCameraUpVector(playerShip, Camera.main.transform.rotation));

        // The blend weight grows by 0.5 per second since the last focus change and reaches 1 after
        // two seconds, which removes the error completely.
        focusError = Quaternion.Lerp(focusError, Quaternion.identity, Mathf.Min (0.5f*(Time.time - focusToTargetStartupTime), 1f));
        var wantedRotation = wantedCamRotation * focusError;

        /* check if camera position and wanted position are too different, so we can assume a weak client/server time out 
         * (e.g. when using bottleneck, we want to avoid strange moments or zooming out). same rule as for environment object positions updates */
        var testVec = (wantedPosition - wantedPositionNew);
        // A deviation beyond 1000 units snaps both position and rotation to the unsmoothed target.
        if (testVec.sqrMagnitude > 1e6) /*1e3^2*/
        {
            wantedPosition = wantedPositionNew;
            wantedRotation = wantedCamRotation;
        }

        var parameters = new SpaceCameraParameters
        {
            Fov = Fov,
            CamPosition = wantedPosition,
            CamRotation = wantedRotation
        };

        // Set older states 
        wantedPositionOld = wantedPositionNew;
        
        return parameters;
    }
        
    public override bool BlocksControls
    {
        get { return false; }
    }

    public override bool ShowStrikesHud
    {
        get { return true; }
    }
    
    private Vector3 DetermineCameraUpVector(PlayerShip playerShip, Quaternion camRotation)
    {
        Vector3 tmpUp = playerShip.Rotation * Vector3.up;
            
        // Moves the camera's up vector toward the ship's up by a step of 4.5 × delta; the result
        // is not normalized.
        Vector3 camUpVectorTarget = Vector3.Lerp(camRotation * Vector3.up, tmpUp, 4.5f * ExactMovementUpdateDeltaTime());
        
        return camUpVectorTarget;
    }

    private Vector3 SuperSmoothLerp(Vector3 fromOldPos, Vector3 toOldPos, Vector3 toNewPos, float deltaTime, float lerpRate)
    {
        // A near-zero delta would divide by nearly zero below, so the position is returned
        // unchanged.
        if (System.Math.Abs(deltaTime) < 0.0001f)
        {
            return fromOldPos;
        }
        
        // Closed-form follow of a target that moves linearly from toOldPos to toNewPos over
        // deltaTime. With a still target this reduces to target + (from − target)·e^(−k), where k
        // = lerpRate·deltaTime. Example: lerpRate 5 and deltaTime 0.02 give e^(−0.1) ≈ 0.905, so
        // about 9.5% of the gap closes.
        Vector3 fromNewPos = fromOldPos - toOldPos + ((toNewPos - toOldPos) / (lerpRate * deltaTime));
        Vector3 interpPos = toNewPos - ((toNewPos - toOldPos) / (lerpRate * deltaTime)) + (fromNewPos * Mathf.Exp(-lerpRate * deltaTime));
        return interpPos;
    }

    public bool CalculateLookAtPoint(out Vector3 camFocusPoint)
    {
        var shipPosition = PlayerShip.Position;
        var rotation = PlayerShip.Rotation;
        var focusPoint = currentTarget == null
            ? (shipPosition + rotation * Vector3.forward * PROJECTION_SPHERE_RADIUS_DEFAULT)
            : currentTarget.Position;
        
        var targetDistance = (focusPoint - CamPosition).magnitude;
        // The radius eases toward the focus distance at 5 × delta.
        projectionSphereRadius = Mathf.Lerp(projectionSphereRadius, targetDistance, 5f *  ExactMovementUpdateDeltaTime());

        // Grow the projection sphere in case the ship is outside of it
        if ((shipPosition - CamPosition).sqrMagnitude > projectionSphereRadius * projectionSphereRadius)
        {
            // Set just past the ship, so the forward ray starts inside the sphere.
            projectionSphereRadius = (shipPosition - CamPosition).magnitude + 0.01f;
        }
        
        Vector3 positiveHitPoint;
        // The ray from the ship along its forward axis is intersected with the sphere centred on
        // the camera, and the hit point becomes the focus.
        bool hasHit = BgoUtils.RaySphereIntersection(out positiveHitPoint, shipPosition,
            rotation * Vector3.forward, CamPosition, projectionSphereRadius);

        if (hasHit)
        {
            camFocusPoint = positiveHitPoint;
            return true;
        }

        // Without a hit, the focus falls back to the origin and false is returned. The callers in
        // this class do not check the result.
        camFocusPoint = Vector3.zero;
        return false;
    }
}
