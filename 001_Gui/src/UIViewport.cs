using UnityEngine;

/// <summary>
/// Fits this camera's viewport and orthographic size to the area between two marker transforms.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;   // Camera used to project the marker transforms to the screen
	public Transform topLeft;     // Transform that marks the top-left corner of the visible area
	public Transform bottomRight; // Transform that marks the bottom-right corner of the visible area
	public float fullSize = 1f;   // Default size of the orthographic camera

	Camera mCam;

	/// <summary>
	/// Cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) { sourceCamera = Camera.main; }
	}

	/// <summary>
	/// Update the orthographic camera's parameters.
	/// </summary>

	void LateUpdate ()
	{
        // If either marker is unset, the camera keeps its last rect and size.
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the bottom-right marker gives the rect's lower edge. For
            // example, on a 1000x500 screen with tl at (100,400) and br at (300,100), the rect is
            // (0.1, 0.2, 0.2, 0.6).
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // The orthographic size scales with the viewport height, so 0.6 of the screen gives
            // 0.6 * fullSize.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
	}
}
