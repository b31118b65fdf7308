/*
 * Marks a cruiser respawn point, drawn as a white 90×90×600 cube with its collider removed. Once
 * Type is set, LateInit names the object, loads the cruiser and ship documents from ContentDB,
 * resizes the cube from the ship's collider size and builds a display name. The steps run in that
 * order because the later ones read the ship data loaded first.
 */
using Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BsgoEditor
{
	  [JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
		[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
		[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
		[JsonClassDescAttribute("gameObject/transform/rotation", JsonName = "rotation")]
	public class CruiserSP
	{
		public GameObject gameObject;

		[JsonFieldAttribute(JsonName = "type")]
		public string Type;

		/// <summary>
		/// These runtime caches are kept out of JSON in both directions.
		/// </summary>
		[JsonFieldAttribute(serialize = false, deserialize = false)]
		public Json.JsonData m_jCruiserData = new Json.JsonData(Json.JsonType.Null);

		[JsonFieldAttribute(serialize = false, deserialize = false)]
		public Json.JsonData m_jShipData = new Json.JsonData(Json.JsonType.Null);

		[JsonFieldAttribute(serialize = false, deserialize = false)]
		public string m_shipName = string.Empty;

		private static readonly Vector3 defaultSize = new Vector3(90f, 90f, 600f);

		public CruiserSP()
		{
			this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			this.gameObject.name = "CruiserRespawningPoint";

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

			this.gameObject.GetComponent<Renderer>().material.color = Color.white;
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<Collider>());
			this.gameObject.transform.localScale = CruiserSP.defaultSize;
		}

		public Color Color
		{
			get
			{
				return this.gameObject.GetComponent<Renderer>().material.color;
			}
			set
			{
				this.gameObject.GetComponent<Renderer>().material.color = value;
			}
		}

		public void LateInit()
		{
			this.gameObject.name = this.Type;
			this.LoadJData();
			this.SetShipSize();
			this.GetShipName();
		}

		public void LoadJData()
		{		
			this.m_jCruiserData = ContentDB.GetDocumentRaw(this.Type);
			if (this.m_jCruiserData != null)
			{
				// The cruiser document's Ship string names the ship document that is read here.
				this.m_jShipData = ContentDB.GetDocumentRaw(this.m_jCruiserData.Object["Ship"].String);
			}
		}

		public void SetShipSize()
		{
			if (this.m_jShipData == null)
			{
				return;
			}

			// Resets to the default size first, so a ship with no usable collider size does not
			// keep the size of an earlier one.
			this.gameObject.transform.localScale = CruiserSP.defaultSize;
			// This key path goes to ParseJData together with the ship's Collider entry. The result
			// is used only if it has an x key, and then x, y and z become the cube's scale.
			List<string> collider = new List<string>{"children", "collider", "size"};
			Json.JsonData data = Json.JsonData.ParseJData(collider, this.m_jShipData.Object["Collider"]);
			if (data == null || data.Object == null)
			{
				return;
			}

			if (data.Object.ContainsKey("x"))
			{
				this.gameObject.transform.localScale = new Vector3(data.Object["x"].Float, data.Object["y"].Float, data.Object["z"].Float);
			}
		}

		public void GetShipName()
		{
			if (this.m_jShipData == null || !this.m_jShipData.Object.ContainsKey("Name"))
			{
				return;
			}
			Json.JsonData nameObj = this.m_jShipData.Object["Name"];
			// Builds a bar-separated label: a plain string Name gives "| Name |", while an object
			// Name gives "| A | B | " from its string-valued entries and skips the rest.
			string text = "| ";
			if (nameObj != null && !nameObj.IsString)
			{
				text = ((IEnumerable<string>)nameObj.Object.Keys).Where(n => nameObj.Object[n].IsString).Aggregate(text, (current, n) => current + nameObj.Object[n].ToJsonString(string.Empty) + " | ");
				this.m_shipName = text;
			}
			else
			{
				text = text + this.m_jShipData.Object["Name"].ToJsonString(string.Empty) + " |";
			}
			this.m_shipName = text;
		}

		/// <summary>
		/// Copies only the placement (shifted 20 along x), the type and the color; the loaded
		/// documents and m_shipName stay at their defaults until LateInit runs on the copy.
		/// </summary>
		public CruiserSP Clone()
		{
			CruiserSP cruiserSp = new CruiserSP();
			cruiserSp.gameObject.transform.parent = this.gameObject.transform.parent;
			cruiserSp.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + 20f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			cruiserSp.gameObject.transform.rotation = this.gameObject.transform.rotation;
			cruiserSp.Type = this.Type;
			cruiserSp.Color = this.Color;
			return cruiserSp;
		}
	}
}
