/*
 * Light placement data with white colour and intensity 1.2 by default; rotation starts as new
 * Quaternion(), all zeros rather than identity.
 */
using UnityEngine;

namespace Loaders
{
	public class JLightDescription
	{
		public string name = string.Empty;
		public Vector3 position = new Vector3();
		public Quaternion rotation = new Quaternion();
		public Vector3 scale = new Vector3();
		public Color color = Color.white;
		public float intensity = 1.2f;
	}
}
