/*
 * Models a convoy path as a list of ConvoyPoint markers kept as children of one GameObject.
 * SetPointCount, also reached through the PointCount setter, grows or shrinks the list to the
 * requested size. UpdateConvoyPoints then recolors and renames the markers so the first reads as
 * the start and the last as the end. Merge and Clone move or copy points and rely on reparenting
 * to carry their world positions over.
 */
using Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BsgoEditor
{
	[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
	public class ConvoyGo
	{
		public GameObject gameObject;

		[JsonFieldAttribute(JsonName = "points")]
		public List<ConvoyPoint> Points = new List<ConvoyPoint>();

		[JsonFieldAttribute(JsonName = "type")]
		public string Type = "mob_colonial";

		[JsonFieldAttribute(JsonName = "level")]
		public int Level = 1;

		[JsonFieldAttribute(JsonName = "revive_time")]
		public float RevivalTime = 600f;

		[JsonFieldAttribute(JsonName = "defender_revive_time")]
		public float DefenderRevivalTime = 180f;

		[JsonFieldAttribute(JsonName = "event_activation")]
		public List<String> EventActivation = new List<String>();

		public ConvoyGo()
		{
			this.gameObject = new GameObject("Empty_Convoy");

			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;
		}

		public int PointCount
		{
			get { return Points.Count; }
			set { this.SetPointCount(value); }
		}

		public void InitAfterAutoConstruct()
		{
			for (int i = 0; i < this.Points.Count; i++)
			{
				ConvoyPoint point = this.Points[i];
				point.gameObject.transform.parent = this.gameObject.transform;
			}

			this.UpdateConvoyPoints();
		}

		/// <summary>
		/// Resizes the list to the number of child objects whenever the two differ.
		/// </summary>
		public void UpdatePointCount()
		{
			int childCount = this.gameObject.transform.childCount;

			if (childCount != this.PointCount)
			{
				this.PointCount = childCount;
			}
		}

		public void UpdateConvoyPoints()
		{
			for (int i = 0; i < this.PointCount; i++)
			{
				GameObject spawnHelper = this.Points[i].gameObject;
				if (spawnHelper != null)
				{
					// A single point counts as the start, since the first test wins.
					if (i == 0)
					{
						// sharedMaterial edits the material itself; the ConvoyPoint constructors
						// give each renderer its own material, so only this marker changes color.
						spawnHelper.GetComponent<Renderer>().sharedMaterial.color = this.Points[i].StartColor;
						spawnHelper.name = "_Start_" + this.Type.ToString();
					}
					else if (i == this.PointCount - 1)
					{
						spawnHelper.GetComponent<Renderer>().sharedMaterial.color = this.Points[i].EndColor;
						spawnHelper.name = "End_" + this.Type.ToString();
					}
					else
					{
						spawnHelper.GetComponent<Renderer>().sharedMaterial.color = this.Points[i].DefaultColor;
						spawnHelper.name = this.Type.ToString() + "_" + i.ToString();
					}
				}
			}
		}

		public void SetPointCount(int number)
		{
			if (number < 0)
			{
				number = 0;
			}
			if (number == this.Points.Count)
			{
				return;
			}
			if (number > this.Points.Count)
			{
				// If the target equals the child count, the extra children already exist and are
				// wrapped as points; otherwise new capsules are created and parented here.
				int childCount = this.gameObject.transform.childCount;
				if (number == childCount)
				{
					for (int i = this.Points.Count; i < number; i++)
					{
						this.Points.Add(new ConvoyPoint(this.gameObject.transform.GetChild(i).gameObject));
					}
				}
				else
				{
					for (int i = this.Points.Count; i < number; i++)
					{
						this.AddPoint(new ConvoyPoint());
					}
				}
			}
			else
			{
				// Entries whose objects were destroyed compare equal to null, so they are dropped
				// first and the trim loop below counts only live markers.
				this.Points.RemoveAll(p => p.gameObject == null);
				// Removes points from the end and destroys each marker, so setting 5 points to 2
				// destroys indices 4, 3 and 2.
				for (int i = this.Points.Count; i > number; i--)
				{
					if (this.Points[i - 1].gameObject == null)
					{
						this.Points.RemoveAt(i - 1);
					}
					else
					{
						UnityEngine.Object.Destroy(this.Points[i - 1].gameObject);
						this.Points.RemoveAt(i - 1);
					}
				}
			}

			this.UpdateConvoyPoints();
		}

		private void AddPoint(ConvoyPoint point)
		{
			this.Points.Add(point);
			point.gameObject.transform.parent = this.gameObject.transform;
		}

		public void AddEventActivation()
		{
			if (EditorLevel.allBonusStrings.Length != 0)
			{
				this.EventActivation.Add(EditorLevel.allBonusStrings[0]);
			}
			else
			{
				Debug.LogWarning("There are not any items in allBonusStrings list");
			}
		}

		public void Merge(ConvoyGo obj)
		{
			if (this == obj)
			{
				throw new Exception("ConvoyPoint: can't merge with myself...");
			}

			this.Points.AddRange(obj.Points);

			// The other convoy is given this convoy's type and level before its root object is
			// destroyed. Its points are first reparented here by InitAfterAutoConstruct, so
			// Destroy does not take them down with it.
			obj.Type = this.Type;
			obj.Level = this.Level;
			this.InitAfterAutoConstruct();

			UnityEngine.Object.Destroy(obj.gameObject);
		}

		public ConvoyGo Clone()
		{
			ConvoyGo go = new ConvoyGo();

			go.gameObject.transform.parent = this.gameObject.transform.parent;
			go.gameObject.transform.position = this.gameObject.transform.position;
			go.Type = this.Type;
			go.Level = this.Level;
			go.RevivalTime = this.RevivalTime;
			go.DefenderRevivalTime = this.DefenderRevivalTime;
			go.EventActivation = new List<String>(this.EventActivation);

			// Brings the list in line with the children first, so the copy gets one point for each
			// current child.
			this.UpdatePointCount();
			for (int i = 0; i < this.Points.Count; i++)
			{
				go.AddPoint(this.Points[i].Clone());
			}

			// Translate moves the root along its own axes and carries the child points with it, so
			// the copy ends up 150 units off on local x and z.
			go.gameObject.transform.Translate(150, 0, 150);
			go.gameObject.name = this.gameObject.name + "_Copy";
			go.UpdateConvoyPoints();

			return go;
		}
	}
}
