/*
 * Marks a loot respawn point, drawn as a 300-scale sphere with its collider removed. It carries a
 * list of loot types, each with a type name, a probability and a respawn time, all saved through
 * the Json attributes.
 */
using Json;
using System.Collections.Generic;
using UnityEngine;

namespace BsgoEditor
{
		[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
		[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
		[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	public class JCargoLoot
	{
        public GameObject gameObject;

        [JsonFieldAttribute(JsonName = "types")]
		public List<LootType> Types = new List<LootType>();

		public JCargoLoot()
		{
            this.gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			this.gameObject.name = "LootRespawningPoint";

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

            this.gameObject.transform.localScale = new Vector3(300, 300, 300);
            Object.Destroy(this.gameObject.GetComponent<Collider>());
		}

		public JCargoLoot Clone()
		{
			// The copy is placed under the level's cargoLoots object, not under the source's
			// parent.
			var type = EditorLevel.GetInstance().cargoLoots;
			JCargoLoot jcargoLoot = new JCargoLoot();
			jcargoLoot.gameObject.transform.parent = type.transform;
			// Each loot type is deep-copied. The object ends up named after the last type, or
			// stays LootRespawningPoint when there are no types.
			foreach (LootType tp in this.Types)
			{
				jcargoLoot.Types.Add(new LootType(tp));
				jcargoLoot.gameObject.name = tp.type;
			}
			// The copy is placed 10 units along x from the source.
			jcargoLoot.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + 10f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			return jcargoLoot;
		}

		public class LootType
		{
			[JsonFieldAttribute(JsonName = "type")]
			public string type = "loot_dev";

			[JsonFieldAttribute(JsonName = "prob")]
			public int prob = 1;

			[JsonFieldAttribute(JsonName = "respawnTime")]
			public int respawnTime = 600;

			public LootType()
			{
			}

			public LootType(LootType obj)
			{
				this.type = obj.type;
				this.prob = obj.prob;
				this.respawnTime = obj.respawnTime;
			}
		}
	}
}
