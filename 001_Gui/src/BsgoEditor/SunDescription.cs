/*
 * Holds the sun's colours for JSON under the names discColor, raysColor, glowColor and
 * streakColor; all default to white except the red glow, and "Sun" is passed to the base.
 */
using Json;
using UnityEngine;
using Loaders;
using BsgoEditor;


namespace BsgoEditor
{
	public class SunDescription : Desc
	{
		[JsonField(JsonName = "discColor")]
		public Color sunDiscColor = Color.white;
		
		[JsonField(JsonName = "raysColor")]
		public Color sunRaysColor = Color.white;
		
		[JsonField(JsonName = "glowColor")]
		public Color sunGlowColor = Color.red;

		[JsonField(JsonName = "streakColor")]
		public Color sunStreakColor = Color.white;
		
		public SunDescription() : base("Sun")
		{
			
		}
	}
}
