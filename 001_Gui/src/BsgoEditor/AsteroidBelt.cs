/*
 * Builds an editable asteroid belt whose asteroids sit along a twisted helix, with its settings
 * and asteroids saved through the Json attributes. After the settings are edited, ApplyChanges
 * gets fresh spots from GetAsteroidsLocalPositions, removes every existing asteroid and builds new
 * ones through SetAsteroidTransform. Each asteroid's Constructed callback parents it under the
 * belt's GameObject and caches its world position. After a load, InitAfterAutoConstruct wires up
 * and builds the loaded asteroids the same way.
 */
using Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BsgoEditor
{
	[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
	[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
	[JsonClassDescAttribute("gameObject/transform/rotation", JsonName = "rotation")]
	public class AsteroidBelt
	{
		public GameObject gameObject;

		[JsonFieldAttribute(JsonName = "point2")]
		public Vector3 Point2 = new Vector3(100, 0, 0);

		[JsonFieldAttribute(JsonName = "twistYRadius")]
		public float TwistYRadius = 1500;

		[JsonFieldAttribute(JsonName = "twistZRadius")]
		public float TwistZRadius = 1500;

		[JsonFieldAttribute(JsonName = "twistPeriods")]
		public float TwistPeriods = 1;

		[JsonFieldAttribute(JsonName = "awistAngle")]
		public float TwistAngle = 1;

		[JsonFieldAttribute(JsonName = "asteroidRandomPosition")]
		public float AsteroidRandomPosition = 0;

		[JsonFieldAttribute(JsonName = "asteroidDistance")]
		public float AsteroidDistance = 0.1f;

		[JsonFieldAttribute(JsonName = "asteroidFamily")]
		public string AsteroidFamily = "asteroid1";

		[JsonFieldAttribute(JsonName = "asteroidRotationSpeed")]
		public float RotationSpeed = 3f;

		[JsonFieldAttribute(JsonName = "radiusRandom")]
		public bool RadiusRandom = true;

		[JsonFieldAttribute(JsonName = "radius")]
		public float Radius = 10f;

		[JsonFieldAttribute(JsonName = "radiusMin")]
		public float RadiusMin = 3f;

		[JsonFieldAttribute(JsonName = "radiusMax")]
		public float RadiusMax = 10f;

		[JsonFieldAttribute(JsonName = "asteroids")]
		public List<Asteroid> Asteroids = new List<Asteroid>();

		/// <summary>
		/// ApplyChanges checks against this limit: if the helix yields more positions than this,
		/// the old asteroids are still removed but no new ones are created.
		/// </summary>
		public readonly int MaxAsteriodCount = 250;

		public AsteroidBelt()
		{
			this.gameObject = new GameObject("Belt");
			var editorItemScript = this.gameObject.AddComponent<EditorRootScript>();
			editorItemScript.EditorObject = this;
		}

		/// <summary>
		/// Copies the layout values and clones every asteroid, rebuilding each one under the new
		/// belt; the radius and rotation-speed settings keep their defaults here rather than taking
		/// the source belt's.
		/// </summary>
		public AsteroidBelt(AsteroidBelt belt) : this()
		{
			this.gameObject.name = belt.gameObject.name;
			this.Point2 = belt.Point2;
			this.TwistYRadius = belt.TwistYRadius;
			this.TwistZRadius = belt.TwistZRadius;
			this.TwistPeriods = belt.TwistPeriods;
			this.TwistAngle = belt.TwistAngle;
			this.AsteroidRandomPosition = belt.AsteroidRandomPosition;
			this.AsteroidDistance = belt.AsteroidDistance;
			this.AsteroidFamily = belt.AsteroidFamily;

			foreach (var ast in belt.Asteroids)
			{
				Asteroid newAsteroid = ast.Clone();
				newAsteroid.Constructed = delegate(GameObject go) { go.transform.parent = this.gameObject.transform; };
				newAsteroid.WorldCard = EditorLevel.asteroidTypes[newAsteroid.type].FormWorldCard();
				newAsteroid.Construct();
				this.Asteroids.Add(newAsteroid);
			}
		}

		public void InitAfterAutoConstruct()
		{
			foreach (Asteroid ast in this.Asteroids)
			{
				ast.SetDistance(0);
				ast.Constructed = delegate(GameObject go) { go.transform.parent = this.gameObject.transform; };
				ast.WorldCard = EditorLevel.asteroidTypes[ast.type].FormWorldCard();
				// Rolls the radius, scale and rotation again from the belt settings, while the
				// loaded position is kept.
				this.SetAsteroidTransform(ast, ast.Position);
				ast.Construct();
			}
		}

		public void ApplyChanges()
		{
			// The positions are worked out before the old asteroids are removed, because their
			// count decides below whether any asteroids are rebuilt.
			List<Vector3> localPositions = this.GetAsteroidsLocalPositions();

			while (this.Asteroids.Count > 0)
			{
				Asteroid ast = this.Asteroids[0];
				if (ast != null)
				{
					this.Asteroids.RemoveAt(0);
					ast.Remove(RemovingCause.JustRemoved);
				}
			}

			if (this.MaxAsteriodCount >= localPositions.Count)
			{
				for (int i = 0; i < localPositions.Count; i++)
				{
					// Picks a random variant suffix: casting the float range to int gives 1
					// through Length − 1, so five variants give one of asteroid1_1 … asteroid1_4
					// for the default family.
					Asteroid newAst = new Asteroid(this.AsteroidFamily + "_" + ((int)UnityEngine.Random.Range(1f, EditorLevel.asteroidVariants.Length - 0.01f)).ToString());

					this.SetAsteroidTransform(newAst, localPositions[i]);

					newAst.SetDistance(0);
					// Runs once the asteroid's object exists: it is parented to the belt and its
					// stored local position is applied, then Position is overwritten with the
					// resulting world position.
					newAst.Constructed = delegate(GameObject go)
					{
						go.transform.parent = this.gameObject.transform; 
						Asteroid ast = go.GetComponent<RootScript>().SpaceObject as Asteroid;
						Vector3 newPosition = ast.Position;
						go.transform.localPosition = newPosition;
						this.UpdateAsteroidCache(ast);
					};
					newAst.WorldCard = EditorLevel.asteroidTypes[newAst.type].FormWorldCard();
					newAst.Construct();
					this.Asteroids.Add(newAst);
				}
			}
		}

		private void SetAsteroidTransform(Asteroid ast, Vector3 pos)
		{
			ast.Radius = this.RadiusRandom ? UnityEngine.Random.Range(this.RadiusMin, this.RadiusMax) : this.Radius;
			ast.SetRotationSpeed(this.RotationSpeed);
			ast.Position = pos;
			ast.Rotation = new Quaternion(UnityEngine.Random.Range(0, 359), UnityEngine.Random.Range(0, 359), UnityEngine.Random.Range(0, 359), 1f);
			// Scale follows the radius, so a radius of 10 gives 0.5.
			ast.Scale = ast.Radius * 0.05f;
		}

		public List<Vector3> GetAsteroidsLocalPositions()
		{
			List<Vector3> localPositions = new List<Vector3>();

			// Only the length of Point2 is used. Positions run along local x from 0 to that
			// length, while y and z trace an ellipse of TwistYRadius by TwistZRadius, scaled by a
			// factor that goes from TwistAngle at the start to 1 at the end, over TwistPeriods
			// turns, plus up to ±AsteroidRandomPosition of jitter on each axis.
			var point2mag = this.Point2.magnitude;
			float fulllength = point2mag / this.TwistPeriods;
			for (float i = 0; i < point2mag; )
			{
				float ratio = i / point2mag;
				float minTwistAngle = this.TwistAngle + (1f - this.TwistAngle) * ratio;

				var localPosition = new Vector3(i, 0, 0);
				localPosition.y += ((this.TwistAngle + (1f - this.TwistAngle) * ratio) * this.TwistYRadius) * Mathf.Sin(6.28318530717958647692528676655901f * ratio * this.TwistPeriods);
				localPosition.z += ((this.TwistAngle + (1f - this.TwistAngle) * ratio) * this.TwistZRadius) * Mathf.Cos(6.28318530717958647692528676655901f * ratio * this.TwistPeriods);

				localPosition += new Vector3(UnityEngine.Random.Range(-this.AsteroidRandomPosition, this.AsteroidRandomPosition), UnityEngine.Random.Range(-this.AsteroidRandomPosition, this.AsteroidRandomPosition), UnityEngine.Random.Range(-this.AsteroidRandomPosition, this.AsteroidRandomPosition));
				localPositions.Add(localPosition);

				// The step is fulllength·AsteroidDistance/(2π·minTwistAngle). With the defaults
				// (length 100, one period, TwistAngle 1, distance 0.1) it is about 1.59, which
				// gives 63 asteroids on a helix of radius 1500. The step has to be positive for
				// the loop to end.
				i += ( fulllength / ( 6.28318530717958647692528676655901f * minTwistAngle / this.AsteroidDistance ) );
			}

			return localPositions;
		}

		public void UpdateAsteroidCaches()
		{
			for (int i = 0; i < this.Asteroids.Count; i++)
			{
				this.UpdateAsteroidCache(this.Asteroids[i]);
			}
		}

		private void UpdateAsteroidCache(Asteroid ast)
		{
			// Caches the world position of the asteroid's Root as its Position.
			ast.Position = ast.Root.position;
		}
	}
}
