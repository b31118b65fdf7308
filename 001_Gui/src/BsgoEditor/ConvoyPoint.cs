/*
 * Makes a convoy path marker, either a semi-transparent 300-scale capsule with its collider
 * removed or an existing object wrapped with a fresh material. ConvoyGo uses the three colors to
 * mark the start, end and middle points.
 */
using Json;
using UnityEngine;

namespace BsgoEditor
{
	[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	public class ConvoyPoint
	{
		public GameObject gameObject;

		public ConvoyPoint()
		{
			this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Capsule);
			this.gameObject.name = "ConvoyPoint";

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

			this.gameObject.GetComponent<Renderer>().material.color = this.DefaultColor;
			this.gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
			this.gameObject.transform.localScale = new Vector3(300, 300, 300);
			Object.Destroy(this.gameObject.GetComponent<Collider>());
		}

		/// <summary>
		/// Wraps an existing object without adding an EditorRootScript, and replaces its renderer
		/// material with a new one.
		/// </summary>
		public ConvoyPoint(GameObject obj)
		{
			Material material = new Material(Shader.Find("Transparent/Bumped Diffuse"));
			this.gameObject = obj;
			this.gameObject.GetComponent<Renderer>().material = material;
		}

		public Color DefaultColor
		{
			get
			{
				return new Color(0.55f, 0.55f, 0.85f, 0.85f);
			}
		}

		public Color StartColor
		{
			get
			{
				return new Color(0f, 1f, 0.25f, 0.85f);
			}
		}

		public Color EndColor
		{
			get
			{
				return new Color(0.75f, 0.5f, 0f, 0.85f);
			}
		}

		/// <summary>
		/// Creates a fresh capsule with the same parent and world position; the caller may reparent
		/// it afterwards.
		/// </summary>
		public ConvoyPoint Clone()
		{
			ConvoyPoint point = new ConvoyPoint();
			point.gameObject.transform.parent = this.gameObject.transform.parent;
			point.gameObject.transform.position = this.gameObject.transform.position;
			return point;
		}
	}
}
