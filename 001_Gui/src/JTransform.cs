/*
 * A JSON-mapped pair of position and rotation, defaulting to the origin and the identity rotation.
 */
using Json;
using UnityEngine;
using Loaders;

public class JTransform
{
	[JsonField(JsonName="position")]
	public Vector3 position = Vector3.zero;
			
	[JsonField(JsonName="rotation")]
	public Quaternion rotation = Quaternion.identity;

	public JTransform() {
		
	}

	public JTransform(Vector3 pos, Quaternion rot) {
		position = pos;
		rotation = rot;
	}
}
