/*
 * Turns a set of sun billboards to match the active game or editor camera, and fades the rays,
 * streak and glow by viewing angle and occlusion. Rotation follows the camera every frame, but the
 * colour and scale work runs only when the UpdateLimiter allows it. The sun direction is this
 * object's position taken as a direction from the world origin.
 */
using UnityEngine;

public class Sun : MonoBehaviour {
	
	public const string SUN_TAG = "Sun";
	
	public GameObject sunDisc;
	public GameObject sunRays;
	public GameObject sunGlow;
	public GameObject sunStreak;
	
	public Color sunDiscColor = Color.white;
	public Color sunRaysColor = Color.white;
	public Color sunGlowColor = Color.white;
	public Color sunStreakColor = Color.white;
	
	public bool sunOcclusionFade = true;

	private float fadeValue = 1.0f;
	private const float fadeDelta = 10.0f;

	private const float angleThreshold = 0.8f;

	private UpdateLimiter updateLimiter = new UpdateLimiter(25);
	
	public void LateUpdate() {
		Camera gameCamera = null;
		if (SectorEditorHelper.IsEditorLevel()) {
			if (EditorLevel.activeCoolCam != null) {
				gameCamera = EditorLevel.activeCoolCam.GetComponentInChildren<Camera>();
			}
		}
		else if (SpaceLevel.GetLevel()!=null && SpaceLevel.GetLevel().cameraSwitcher!=null) {
			gameCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
		}
		if (gameCamera != null) {
			transform.rotation = gameCamera.transform.rotation;

			if (!updateLimiter.CanUpdate()) {
				return;
			}

			Vector3 cameraDirection = gameCamera.transform.forward.normalized;
			Vector3 sunDirection = transform.position.normalized;
			
			sunDisc.GetComponent<Renderer>().material.color = sunDiscColor;
			
			float dot = Vector3.Dot(cameraDirection, sunDirection);
			// Rays and streak show only when the dot product of the camera forward and the sun
			// direction is above 0.8: dot 0.9 gives lerpVal 0.5, and 0.8 or less gives 0.
			dot = Mathf.Clamp(dot, angleThreshold, 1.0f);
			float lerpVal = Mathf.Clamp01((dot - angleThreshold) / (1.0f - angleThreshold));
			
			if (sunOcclusionFade) {
				RaycastHit hit;
				// Any collider on the ray from the camera toward the sun counts as occlusion;
				// fadeValue moves by 10 per second, so a full fade takes about 0.1 s.
				if (Physics.Raycast(gameCamera.transform.position, sunDirection, out hit)) {
					fadeValue -= Time.deltaTime * fadeDelta;;
				} else {
					fadeValue += Time.deltaTime * fadeDelta;;
				}
				fadeValue = Mathf.Clamp01(fadeValue);
			} else {
				fadeValue = 1.0f;
			}
			
			Color raysColor = sunRaysColor * lerpVal * fadeValue;
			sunRays.GetComponent<Renderer>().material.color = raysColor;
			
			Color sunStreakColorFinal = sunStreakColor * lerpVal * fadeValue;
			sunStreak.GetComponent<Renderer>().material.color = sunStreakColorFinal;
			
			// The glow uses a wider cone, dot above 0.17, and its X and Z scale grows from 1 up to
			// 11 when the camera looks straight at the sun.
			float threshold = 0.17f;
			dot = Vector3.Dot(cameraDirection, sunDirection);
			dot = Mathf.Clamp(dot, threshold, 1.0f);
			lerpVal = Mathf.Clamp01((dot - threshold) / (1.0f - threshold));
			
			sunGlow.transform.localScale = new Vector3(1.0f + fadeDelta * lerpVal, 1.0f, 1.0f + fadeDelta * lerpVal);
			
			Color glowColor = sunGlowColor * lerpVal * fadeValue;
			sunGlow.GetComponent<Renderer>().material.color = glowColor;
		}
	}
}
