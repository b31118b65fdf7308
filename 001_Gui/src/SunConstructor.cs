/*
 * Builds a sun in the scene from a SunDesc: it loads the prefab named by Sun.SUN_TAG from
 * Resources, clones it and copies the description's name, position, rotation and scale onto the
 * clone. The colours and the occlusion flag go onto the first Sun component found on the clone or
 * its children, and are skipped if there is none. A missing prefab is logged and gives null.
 */
using UnityEngine;

// Places a sun from its description: the sun prefab named by the description, with its colours.
public class SunConstructor
{
    private readonly SunDesc desc;

    public SunConstructor(SunDesc desc)
    {
        this.desc = desc;
    }

    public GameObject Construct()
    {
        GameObject prefab = Resources.Load(Sun.SUN_TAG) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Sun prefab " + Sun.SUN_TAG + " was not found");
            return null;
        }

        GameObject sunObject = (GameObject)Object.Instantiate(prefab);
        sunObject.name = desc.name;
        sunObject.transform.position = desc.position;
        sunObject.transform.rotation = desc.rotation;
        sunObject.transform.localScale = desc.scale;

        Sun sun = sunObject.GetComponentInChildren<Sun>();
        if (sun != null)
        {
            sun.sunDiscColor = desc.discColor;
            sun.sunRaysColor = desc.raysColor;
            sun.sunGlowColor = desc.glowColor;
            sun.sunStreakColor = desc.streakColor;
            sun.sunOcclusionFade = desc.occlusionFade;
        }
        return sunObject;
    }
}
