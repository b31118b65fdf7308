/*
 * Draws an event object's spawn box as a goldenrod gizmo cube at this transform, and adds a green
 * wireframe while the object is selected.
 */
using UnityEngine;

public class EventObjectRenderer : MonoBehaviour
{
	public EventObject eventObject;

	private void OnDrawGizmos()
	{
		this.Draw();
	}

	private void OnDrawGizmosSelected()
	{
		this.Draw();
		this.DrawWireframe();
	}

	private void Draw()
	{
		Gizmos.color = new Color(0.854901969f, 0.6470588f, 0.125490203f);
		Gizmos.DrawCube(base.transform.position, this.eventObject.SpawnBox);
	}

	private void DrawWireframe()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(base.transform.position, this.eventObject.SpawnBox);
	}
}
