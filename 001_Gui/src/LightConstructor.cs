/*
 * Builds a new scene object holding a light from a LightDesc's name, position, rotation, colour
 * and intensity. Each Construct call creates a separate object.
 */
using UnityEngine;

public class LightConstructor
{
    private readonly LightDesc desc;

    public LightConstructor(LightDesc desc)
    {
        this.desc = desc;
    }

    public GameObject Construct()
    {
        GameObject lightObject = new GameObject(desc.name);
        lightObject.transform.position = desc.position;
        lightObject.transform.rotation = desc.rotation;
        Light light = lightObject.AddComponent<Light>();
        // The light is always directional, whatever the description holds.
        light.type = LightType.Directional;
        light.color = desc.color;
        light.intensity = desc.intensity;
        return lightObject;
    }
}
