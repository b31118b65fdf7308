/*
 * Places a planetoid by key, with position, rotation and a radius that defaults to 10.
 */
using UnityEngine;

namespace Loaders
{
	public class JPlanetoid
	{
		 [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		public float radius = 10f;
	}
}
