/*
 * Builds the editor marker of a story mission route, a cyan capsule that carries this object
 * through EditorRootScript. Its transform position is saved as "position", alongside the key and
 * the list of route points.
 */
using System.Collections.Generic;
using Json;
using UnityEngine;

namespace BsgoEditor
{
	// A named route of a story mission, from the marker's position through its points.
	[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	public class WayPointStoryMissionEditor
	{
		public GameObject gameObject;

		[JsonFieldAttribute(JsonName = "key")]
		public string key = string.Empty;

		[JsonFieldAttribute(JsonName = "points")]
		public List<Vector3> points = new List<Vector3>();

		public WayPointStoryMissionEditor()
		{
			this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Capsule);
			this.gameObject.name = "StoryMissionWayPoint";

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

			this.gameObject.GetComponent<Renderer>().material.color = Color.cyan;
			// The capsule has a fixed size because a route has no radius; once its collider is
			// removed, the marker is only a visual.
			this.gameObject.transform.localScale = new Vector3(300, 300, 300);
			Object.Destroy(this.gameObject.GetComponent<Collider>());
		}
	}
}
