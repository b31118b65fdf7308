using System;
using UnityEngine;

public class ProjectionInvariantSize : MonoBehaviour
{
	/// <summary>
	/// Default to one hundredth of screen at 10m distance
	/// </summary>
	public float Scale = 0.1f;

	private float cachedScale = 0.1f;
	
	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private float cachedSizeFactor;

	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private Vector3 cachedParentScale;

	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private Vector3 cachedParentScaleInv;

	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private Camera cachedCamera;

	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private Transform cachedCameraTransform;

	/// <summary>
	/// Recomputed only when scale or camera changes
	/// </summary>
	private float cachedFov = 1.0f;
	
	private Transform myTransform;

	private void Start()
	{
		myTransform = transform;
	}

	private void LateUpdate()
	{
		if (SpaceLevel.GetLevel() == null || SpaceLevel.GetLevel().cameraSwitcher == null || myTransform == null)
		{
			return;
		}
		Camera camera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();

		// Float comparison with a tolerance avoids rebuilding the cache for tiny edits of Scale.
		if (Math.Abs(Scale - cachedScale) > 0.0000001f)
		{
			UpdateVariables();
		}

		// A camera switch changes field of view, so the size factor must be rebuilt.
		if (cachedCamera != camera)
		{
			UpdateVariables();
		}

		float distanceToCamera = Vector3.Distance(cachedCameraTransform.position, myTransform.position);
		// Scale grows linearly with distance so the projected size stays constant.
		float sizeAdjustedToDistance = cachedSizeFactor * distanceToCamera;
		// Dividing out the parent scale keeps world size independent of the hierarchy.
		Vector3 adjustedScale = sizeAdjustedToDistance * cachedParentScaleInv;

		if (myTransform.localScale != adjustedScale)
		{
			myTransform.localScale = adjustedScale;
		}
	}

	private void UpdateVariables()
	{
		cachedScale = Scale;
		cachedCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
		cachedCameraTransform = cachedCamera.transform;
		// Converts field of view from degrees to radians, e.g. 60 becomes about 1.047.
		cachedFov = ((Mathf.PI)/(180.0f/cachedCamera.fieldOfView));
		// Full view height at one metre, normalised to a 768 pixel screen height; e.g. 60 degrees
		// at 768 pixels with Scale 0.1 gives about 0.115.
		cachedSizeFactor = 2.0f*Mathf.Tan(cachedFov / 2.0f)*(768.0f/Screen.height)*Scale;
		cachedParentScale = myTransform.parent.lossyScale;
		// A zero parent scale gives a zero inverse instead of dividing by zero.
		cachedParentScaleInv = cachedParentScale == Vector3.zero ? Vector3.zero : new Vector3(1/cachedParentScale.x, 1/cachedParentScale.y, 1/cachedParentScale.z);
	}
}
