/*
 * Moves the object along world z by Delta per unit of mouse-wheel scroll.
 */
using UnityEngine;

public class DebugCamera : MonoBehaviour
{
	public float Delta = 1;

	private void OnGUI()
	{
		if (Event.current.type == EventType.ScrollWheel)
		{
			transform.position += new Vector3(0, 0, Delta * Event.current.delta.y);
		}
	}
}
