/*
 * Builds the editor marker of a story mission trigger, a yellow sphere that carries this object
 * through EditorRootScript. The key and radius are saved as JSON fields, and the position is taken
 * from the sphere's transform.
 */
using Json;
using UnityEngine;

namespace BsgoEditor
{
	// A position trigger of a story mission: the mission reacts when the player comes within radius.
	[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	public class TriggerPointStoryMissionEditor
	{
		public GameObject gameObject;

		[JsonFieldAttribute(JsonName = "key")]
		public string key = string.Empty;

		[JsonFieldAttribute(JsonName = "radius")]
		public float radius = 500f;

		public TriggerPointStoryMissionEditor()
		{
			this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			this.gameObject.name = "StoryMissionTrigger";

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

			this.gameObject.GetComponent<Renderer>().material.color = Color.yellow;
			// A unit sphere scaled by twice the radius has that radius, e.g. 1000 across for the
			// default 500. The scale is set once here and does not follow later radius changes.
			this.gameObject.transform.localScale = Vector3.one * this.radius * 2f;
			Object.Destroy(this.gameObject.GetComponent<Collider>());
		}
	}
}
