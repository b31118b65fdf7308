/*
 * Each frame, after movement, copies the active camera's rotation onto this object so it matches
 * the view. Editor levels use the scene's Main Camera; other levels use the camera switcher.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private Camera cachedCamera;
	private Transform cameraTransform;
	private Transform myTransform;

	private void Awake()
	{
		myTransform = transform;
	}

	// Orient the camera after all movement is completed this frame to avoid jittering
	private void LateUpdate()
	{
		Camera newCamera;
		if (SectorEditorHelper.IsEditorLevel())
		{
			newCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		else
		{
			if (SpaceLevel.GetLevel() == null || SpaceLevel.GetLevel().cameraSwitcher == null)
			{
				return;
			}
			newCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
		}

		// Caches the camera's transform and refreshes it only when the active camera changes.
		if (cachedCamera != newCamera)
		{
			cachedCamera = newCamera;
			cameraTransform = newCamera.transform;
		}
		myTransform.rotation = cameraTransform.rotation;
	}
}
