/*
 * Fades a renderer's _TintColor alpha to zero over a given duration, then destroys the mesh, the
 * material and the object. It stays disabled until Execute is called.
 */
using UnityEngine;

public class FadingOut : MonoBehaviour {
	private float speed;
	private float alpha;
		
	void Awake() {
		enabled = false;
	}

	void Update() {
		if (alpha < 0f) {
			DestroyItself();
			return;
		}
		
		Color color = GetComponent<Renderer>().material.GetColor("_TintColor");
		color.a = alpha;
		GetComponent<Renderer>().material.SetColor("_TintColor", color);
	
		alpha -= speed * Time.deltaTime;
	}
	
	public void Execute(float duration) {
		alpha = GetComponent<Renderer>().material.GetColor("_TintColor").a;
		// Alpha 0.8 over 0.5 s gives a speed of 1.6 per second.
		speed = alpha / duration;
			
		enabled = true;
	}
	
	void DestroyItself() {
		Destroy(GetComponent<MeshFilter>().mesh);
		Destroy(GetComponent<Renderer>().material);
		Destroy(gameObject);
	}
}
