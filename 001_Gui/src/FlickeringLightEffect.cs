using System;
using UnityEngine;

/// <summary>
/// Add FlickeringLight Effect and ability to attach some lights to it.
/// Ad FlickerLight then choose a Light in Hirarchy
/// </summary>
public class FlickeringLightEffect : MonoBehaviour {

	public Light flashingLight;

	public float min = 0.0f;

	public float max = 1.0f;

	// isTrueValue*100% true && (1.0f-isTrueValue)100% false
	public float isTrueValue = 0.7f;

	/// <summary>
	/// The light starts off, and FixedUpdate sets it on every physics step.
	/// </summary>
	public virtual void Start() {
		flashingLight.enabled = false;
	}

	public virtual void FixedUpdate() {
		// With the defaults 0..1 and 0.7, the light is on in about 70% of steps.
		float rnd = UnityEngine.Random.Range(min, max);
		flashingLight.enabled = (rnd <= isTrueValue);
	}
}
