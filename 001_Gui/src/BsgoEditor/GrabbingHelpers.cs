/*
 * Copies a sun object's name, world position, rotation and scale, plus the colors and occlusion
 * fade of the Sun component on it or its children, into a SunDesc.
 */
using UnityEngine;

namespace BsgoEditor
{
    public class GrabbingHelpers
	{
        public static SunDesc GrabSun(GameObject go)
		{
			var sun = go.GetComponentInChildren<Sun>();
			return new SunDesc
			{
				name = go.name,
				position = go.transform.position,
				rotation = go.transform.rotation,
				discColor = sun.sunDiscColor,
				raysColor = sun.sunRaysColor,
				glowColor = sun.sunGlowColor,
				streakColor = sun.sunStreakColor,
				occlusionFade = sun.sunOcclusionFade,
				scale = go.transform.lossyScale
			};
		}
	}
}
