/*
 * Places the camera distance units back from the target along its own forward axis.
 */
using UnityEngine;

public class TargetCamera : MonoBehaviour {
	public GameObject target;
	public float distance = 30;

	void LateUpdate() {
		if (target == null) return;

		transform.position = target.transform.position - transform.forward * distance;
	}
}
