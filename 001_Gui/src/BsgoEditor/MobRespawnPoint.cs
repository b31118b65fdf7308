/*
 * Models a mob spawn area as an empty GameObject whose scale, saved as box with a default of
 * 500×50×500, sets the area size; its RespawnPointRenderer draws the area in a color. The Mobs
 * list holds the mob entries. AfterInit loads each mob's content data, then its ship name, and
 * then picks the area color from the mob types unless a custom color is set. Clone copies the
 * settings and mobs and then runs the same step.
 */
using Json;
using System.Collections.Generic;
using UnityEngine;

namespace BsgoEditor
{
		[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
		[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
		[JsonClassDescAttribute("gameObject/transform/localScale", JsonName = "box")]
		[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	public class MobRespawnPoint
	{
		public GameObject gameObject;
		
        [JsonFieldAttribute(JsonName = "mobs")]
		public List<Mob> Mobs = new List<Mob>();

		[JsonFieldAttribute(JsonName = "revive_time")]
		public float RevivalTime = 30f;

		[JsonFieldAttribute(JsonName = "maximum")]
		public int m_maximum = 1;

		[JsonFieldAttribute(JsonName = "respawn_chance")]
		public float m_respawn_chance = 10f;

		[JsonFieldAttribute(JsonName = "activation")]
		public List<string> activation = new List<string>();

		[JsonFieldAttribute(JsonName = "use_spawner_color")]
		public bool m_useCustomColor;

		[JsonFieldAttribute(JsonName = "spawner_color")]
		public Color m_spawner_color = new Color(1f, 1f, 0f, 0.35f);

		[JsonFieldAttribute(JsonName = "path_name")]
		public string path_name = string.Empty;

		public bool m_random;

		private RespawnPointRenderer renderer;

		public MobRespawnPoint()
		{
			this.gameObject = new GameObject("MobRespawningPoint");
			this.renderer = this.gameObject.AddComponent<RespawnPointRenderer>();

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;

			this.Color = this.DefaultColor;
			this.gameObject.transform.localScale = new Vector3(500, 50, 500);
		}

		public Color CylonColor
		{
			get
			{
				return new Color(1f, 0.15f, 0.10f, 0.35f);
			}
		}

		public Color ColonialColor
		{
			get
			{
				return new Color(0.1f, 0.25f, 1f, 0.35f);
			}
		}

		public Color DefaultColor
		{
			get
			{
				return new Color(1f, 1f, 0f, 0.35f);
			}
		}

		public Color MixedColor
		{
			get
			{
				return new Color(0.7f, 0f, 1f, 0.75f);
			}
		}

		/// <summary>
		/// Passes reads and writes straight through to the RespawnPointRenderer's color.
		/// </summary>
		public Color Color
		{
			get
			{
				return renderer.color;
			}
			set
			{
				renderer.color = value;
			}
		}

		public MobRespawnPoint Clone()
		{
			MobRespawnPoint mrp = new MobRespawnPoint();
			mrp.gameObject.transform.parent = this.gameObject.transform.parent;
			mrp.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + 100f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			mrp.gameObject.name = this.gameObject.name;
			mrp.m_random = this.m_random;
			mrp.RevivalTime = this.RevivalTime;
			mrp.m_maximum = this.m_maximum;
			mrp.m_respawn_chance = this.m_respawn_chance;
			mrp.gameObject.transform.localScale = this.gameObject.transform.localScale;
			mrp.m_useCustomColor = this.m_useCustomColor;
			mrp.m_spawner_color = this.m_spawner_color;
			// Uses a new list, so editing the copy's activations leaves the source's list alone.
			mrp.activation = new List<string>(this.activation);
			mrp.path_name = this.path_name;

			for (int i = 0; i < this.Mobs.Count; i++)
			{
				// Mob copies take only the config fields; AfterInit below reloads their data and
				// names.
				mrp.Mobs.Add(new Mob(this.Mobs[i]));
			}
			mrp.AfterInit();
			return mrp;
		}

		public void AddActivation()
		{
			// Adds the first known bonus string as a starting value; if there are none, only a
			// warning is logged.
			if (EditorLevel.allBonusStrings.Length != 0)
			{
				this.activation.Add(EditorLevel.allBonusStrings[0]);
			}
			else
			{
				Debug.LogWarning("There are not any items in allBonusStrings list");
			}
		}

		public void SetSpawnerColor()
		{
			// A custom color overrides the type-based choice entirely.
			if (this.m_useCustomColor)
			{
				this.Color = this.m_spawner_color;
				return;
			}
			bool cylon = false;
			bool colonial = false;

			// Later mobs override earlier ones, and cylon is tested after colonial. Having both
			// kinds anywhere in the list gives MixedColor, so mob_colonial followed by mob_cylon
			// ends up purple. With no mobs the color is left as it is.
			for (int i = 0; i < this.Mobs.Count; i++)
			{
				if (i == 0)
				{
					this.Color = this.DefaultColor;
				}

				if (this.Mobs[i].type.ToLower().Contains("colonial"))
				{
					colonial = true;
					this.Color = this.ColonialColor;
				}
				if (this.Mobs[i].type.ToLower().Contains("cylon"))
				{
					cylon = true;
					this.Color = this.CylonColor;
				}
			}
			if (cylon && colonial)
			{
				this.Color = this.MixedColor;
			}
		}

		public void LoadAllMobJData()
		{
			for (int i = 0; i < this.Mobs.Count; i++)
			{
				this.Mobs[i].LoadMobJData();
			}
		}

		public void GetMobShipNames()
		{
			for (int i = 0; i < this.Mobs.Count; i++)
			{
				this.Mobs[i].GetShipName();
			}
		}

		/// <summary>
		/// The order matters: the ship names read the ship data that LoadAllMobJData fills in, and
		/// the color step reads only the mob types.
		/// </summary>
		public void AfterInit()
		{
			this.LoadAllMobJData();
			this.GetMobShipNames();
			this.SetSpawnerColor();
		}
	}
}
