/*
 * Converts planetoids between their JSON description and a constructed Asteroid, with the radius
 * serving as the scale in both directions.
 */
using UnityEngine;
using BsgoEditor;
using BsgoEditor.GUI;
using Loaders;


namespace BsgoEditor
{
	public class Tools
	{
		public static Asteroid ConstructPlanetoid(JPlanetoid desc)
		{
			var ast = new Asteroid(desc.key);
			ast.Radius = desc.radius;
			ast.SetDistance(0);
			ast.SetRotationSpeed(0);
			// Assigned before Construct() so the built object gets parented under the level's
			// planetoidsParent.
			ast.Constructed = (go) => {
				go.transform.parent = EditorLevel.GetInstance().planetoidsParent.gameObject.transform;
			};
			
			ast.WorldCard = EditorLevel.planetoidTypes[ast.type].FormWorldCard();
			ast.Scale = ast.Radius;
			ast.Position = desc.position;
			ast.Rotation = desc.rotation;
			ast.Construct();
			ast.Root.name = desc.key;
			return ast;
		}
		
		public static JPlanetoid GetPlanetoidDescription(Asteroid obj)
		{
			// The reverse mapping takes the key from the asteroid's type and the radius from its
			// Scale.
			return new JPlanetoid
			{
				key = obj.type,
				position = obj.Position,
				rotation = obj.Rotation,
				radius = obj.Scale
			};
		}
	}
}
