using UnityEngine;

/// <summary>
/// Stores NPC loc/rot and cameraFOV
/// </summary>
public class DialogCameraBox : MonoBehaviour {

	/// <summary>
	/// Field of view in degrees for Camera.main; the box's own transform supplies position and
	/// rotation.
	/// </summary>
	public float CameraFOV = 40;
}
