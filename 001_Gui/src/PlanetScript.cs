/*
 * On Start, applies a Planet's colors and shininess to its renderer's material. It then either
 * points the atmosphere at the object tagged "Sun", or, for background rendering, moves the
 * planet's light direction child to the planet's lightDirection.
 */
using UnityEngine;

public class PlanetScript : ModelScript
{
    public Renderer Renderer;
    public PlanetAtmosphere2 Athmospere;
    public bool RenderInBackground;
    
    private void Start()
    {
        Planet planet = SpaceObject as Planet;
        if (planet == null)
        {
            Debug.LogError("PlanetScript have to be attached to Planet");
            return;
        }

        // apply planet params from data model
        Renderer.material.SetColor("_Color", planet.Color);
        // Renderer.material gives this renderer its own material copy, so the planet colors affect
        // no other object.
        Renderer.material.SetColor("_SpecColor", planet.SpecularColor);
        Renderer.material.SetFloat("_Shininess", planet.Shininess);

        if (!this.RenderInBackground)
        {
            if (Athmospere != null)
            {
                GameObject sunObj = GameObject.FindGameObjectWithTag("Sun");
                if (sunObj != null) Athmospere.SunPosition = sunObj.transform;
            }
        }
        else
        {
            this.SetLightDirectionPos(planet);
        }
    }

    private void SetLightDirectionPos(Planet planet)
    {
        if (planet != null)
        {
            // The light direction child is looked up by name under the planet's root, and the step
            // is skipped if it is not found.
            Transform t = HelperUtil.FindTransformInChildren(planet.Root.gameObject.transform, Planet.LIGHTDIRNAME);
            if (null != t)
            {
                t.localPosition = planet.lightDirection;
            }
        }
    }

    /// <summary>
    /// Automatically asigns Renderer and Atmosphere
    /// </summary>
    private void Reset()
    {
        // Takes the first MeshRenderer and the first PlanetAtmosphere2 found on this object or its
        // children.
        Renderer = GetComponentInChildren<MeshRenderer>();
        Athmospere = GetComponentInChildren<PlanetAtmosphere2>();
    }
}
