/*
 * Orbits the object around the world Y axis through the origin, restarting at (-Radius, 0, 0)
 * whenever Radius changes.
 */
using UnityEngine;

public class DebugCircleMoving : MonoBehaviour
{
	public float LinearSpeed;
	public float Radius;

	private float storedRadius;
	private float storedLinearSpeed;
	private float angularSpeed;

	private void Update()
	{
		if (storedRadius != Radius)
		{
			storedRadius = Radius;
			transform.position = new Vector3(-Radius, 0, 0);
		}

		if (storedLinearSpeed != LinearSpeed)
		{
			storedLinearSpeed = LinearSpeed;
			// Converts v/r radians to degrees per second: speed 10 and radius 5 give about 114.6.
			angularSpeed = 180 / Mathf.PI * LinearSpeed / Radius;
		}

		// move around circle
		transform.RotateAround(
			Vector3.zero, Vector3.up, angularSpeed * Time.deltaTime);
	}
}
