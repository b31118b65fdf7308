/*
 * Jitters the object's local position and rotation each frame by summing two layers of Perlin
 * noise per axis. One layer is slow and wide, scaled by bigRadius; the other is fast and narrow,
 * scaled by smallRadius. Offsets are applied around a zero origin and identity rotation, so any
 * local pose set elsewhere is overwritten every frame.
 */
using UnityEngine;

public class CutsceneCameraShakyness : MonoBehaviour {

	public float bigRadius = 3.0f;
	public float bigSpeed = 0.5f;
	
	public float smallRadius = 0.5f;
	public float smallSpeed = 2.0f;
	
	private Transform myTransform;
	private Vector3 localOrigin;
	private Quaternion localRotation;
	private Noise noiseBigX, noiseBigY;
	private Noise noiseSmallX, noiseSmallY;
	
	void Start() {
		myTransform = transform;
		localOrigin = Vector3.zero;
		localRotation = Quaternion.identity;
		
		noiseBigX = new Noise(bigSpeed);
		noiseBigY = new Noise(bigSpeed);
		
		noiseSmallX = new Noise(smallSpeed);
		noiseSmallY = new Noise(smallSpeed);
	}
	
	void Update() {
		// Speeds are re-read every frame, so changing them in the inspector takes effect at once.
		noiseBigX.Update(bigSpeed);
		noiseBigY.Update(bigSpeed);
		
		noiseSmallX.Update(smallSpeed);
		noiseSmallY.Update(smallSpeed);
		
		float offsetX = noiseBigX.GetOffset * bigRadius + noiseSmallX.GetOffset * smallRadius;
		float offsetY = noiseBigY.GetOffset * bigRadius + noiseSmallY.GetOffset * smallRadius;
		
		myTransform.localPosition = localOrigin + new Vector3(offsetX, offsetY, 0);						
		// The same offsets are reused as Euler angles in degrees, so a 3-unit shift also tilts the
		// object by 3 degrees.
		myTransform.localRotation = localRotation * Quaternion.Euler(offsetX, offsetY, 0);
	}
	
	class Noise {
		private Vector2 seed;
		private float speed;
		
		public Noise(float speed) {
			seed = new Vector2(Random.value, Random.value);
			this.speed = speed;
		}
		
		public void Update(float speed) {
			this.speed = speed;			
		}
		
		/// <summary>
		/// Reading this property advances the seed, so each read moves the noise on. The
		/// PerlinNoise 0..1 range is mapped to -1..1.
		/// </summary>
		public float GetOffset {
			get {
				seed += Vector2.one * speed * Time.deltaTime;
				return Mathf.PerlinNoise(seed.x, seed.y) * 2f - 1f;								
			}
		}
	}
	
}
