/*
 * A planet read from the protocol after the base fields: position, rotation, uniform scale, color,
 * specular color and shininess, in that order. Its indicator always shows for a friendly hub.
 */
using UnityEngine;

public class Planet : SpaceObject
{
	public static readonly string PLANET_TAG = "Planet";
	public static readonly string LIGHTDIRNAME = "lightDirection";
	
	/// <summary>
	/// Ten times Scale; for example, a Scale of 2.5 gives a Radius of 25.
	/// </summary>
	public float Radius { get { return Scale * 10; } }
	public Color Color;
	public Color SpecularColor;
	public float Shininess;
	public Vector3 lightDirection;

	public Planet(uint objectID) : base(objectID)
	{
		HideStats = true;
	}

	public override bool ShowIndicatorWhenInRange
	{
		get { return IsFriendlyHub || base.ShowIndicatorWhenInRange; }
	}
	
	/// <summary>
	/// The reads must follow the stream's field order; swapping any two would misread every later
	/// value.
	/// </summary>
	public override void Read(BgoProtocolReader r)
    {
		base.Read(r);

		Position = r.ReadVector3();
		Rotation = r.ReadQuaternion();
		var scale = r.ReadSingle();
		Scale = scale;
		Color = r.ReadColor();
		SpecularColor = r.ReadColor();
		Shininess = r.ReadSingle();
	}
}
