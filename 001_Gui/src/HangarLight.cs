/*
 * Scales the light each frame by live particles divided by count, starting from the intensity read
 * at Start. For example, 50 particles against a count of 100 give half that intensity.
 */
using UnityEngine;

public class HangarLight : MonoBehaviour {

	public int count = 100;

	[SerializeField]
	private ParticleSystem particleSys;

	[SerializeField]
	private Light lightSource;

	private float startIntensity;

	private void Start() {
		startIntensity = lightSource.intensity;
	}

	private void LateUpdate() {
		lightSource.intensity = startIntensity * (( float )particleSys.particleCount / ( float )count);
	}
}
