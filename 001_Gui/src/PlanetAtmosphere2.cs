/*
 * Feeds an atmospheric scattering shader with camera, light, radius and colour values, also in
 * edit mode, throttled by the update limiter. Each run picks the switcher's active camera, or a
 * camera named "BgCamera" for background planets. It derives the camera height above the surface
 * and the local light direction, then writes everything to the shared material. The local scale is
 * held at one during the work and then restored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlanetAtmosphere2 : MonoBehaviour
{
    public Transform SunPosition;
    public Color AtmosphereColor = new Color(0.1f, 0.2f, 0.4f, 0.0f);
    public Color AtmosphereEdgeColor = new Color(0.5f, 0.3f, 0.0f, 0.0f);
    public Color AtmosphereDawnColor = new Color(0.9f, 0.4f, 0.3f, 0);
    public float AtmosphereColorBlend;
	public bool BackgroundPlanet;

    UpdateLimiter updateLimiter = new UpdateLimiter(25);

    float fCameraHeight;
    float fCameraHeight2;

    public float SurfaceMeshRadius = 10;
    public float AtmosphereMeshRadius = 10.25f;

    float fOuterRadius;
    float fOuterRadius2;
    float fInnerRadius;
    float fInnerRadius2;

    public float Intensity = 8;
    public float Density = 1.0f;
    public float Illumination = 0.4f;

    float fScaleDepth;
    float baseScale;
    float fScaledOuterRadius;

    void LateUpdate()
    {
        if (!updateLimiter.CanUpdate())
        {
            return;
        }

        // Skips the frame until the level and its camera switcher exist.
        if (SpaceLevel.GetLevel() == null || SpaceLevel.GetLevel().cameraSwitcher == null)
        {
            return;
        }

        // Camera
        Transform cameraTransform = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera().transform;

		// Keeps the active camera if no "BgCamera" is found.
		if(BackgroundPlanet) {
			for(int i = 0; i < Camera.allCameras.Length; i++) {
				if(Camera.allCameras[i].name == "BgCamera") {
					cameraTransform = Camera.allCameras[i].transform;
					break;
				}
			}
		}

		
        // Density 1 gives fDensity 3, and Density 4 or more gives 0. Illumination is made positive
        // and capped at 1.
        float g = 4.0f - Mathf.Min(4.0f, Density);
        float f = Mathf.Min(1.0f, Mathf.Abs(Illumination));
        Vector3 scale = transform.localScale;
        // With local scale at one, lossyScale.x holds only the parents' scale, which converts mesh
        // radii to world units.
        transform.localScale = Vector3.one;
        baseScale = transform.lossyScale.x;

        fInnerRadius = SurfaceMeshRadius;
        fOuterRadius = AtmosphereMeshRadius;
        fScaledOuterRadius = fOuterRadius;

        // Scale values for the Atmospheric Scattering Shader
        fInnerRadius2 = fInnerRadius * fInnerRadius;
        fOuterRadius2 = fOuterRadius * fOuterRadius;
        // Atmosphere thickness in mesh units; the defaults give 0.25.
        fScaleDepth = fOuterRadius - fInnerRadius;

        // For example, a camera 25 units from the centre with baseScale 2 and radius 10 gives
        // height 5; the value is negative below the surface.
        fCameraHeight = (cameraTransform.position - transform.position).magnitude - fInnerRadius * baseScale;
        fCameraHeight2 = fCameraHeight * fCameraHeight;                                                          

        // These writes go to the shared material, so every renderer using it gets the latest
        // values.
        GetComponent<Renderer>().sharedMaterial.SetColor("_Color", AtmosphereColor);
        GetComponent<Renderer>().sharedMaterial.SetColor("_ColorEdge", AtmosphereEdgeColor);
        GetComponent<Renderer>().sharedMaterial.SetColor("_ColorDawn", AtmosphereDawnColor);

        // Get Light Direction                                  
        Vector3 vector = Vector3.forward;
        // Without a sun, light comes along local +Z.
        if (SunPosition != null)
        {
            vector = (transform.worldToLocalMatrix.MultiplyPoint(SunPosition.position) - transform.worldToLocalMatrix.MultiplyPoint(transform.position)).normalized;
        }
        Vector3 position = (cameraTransform.position);

        // The shader receives the camera position in the mesh's local space.
        GetComponent<Renderer>().sharedMaterial.SetVector("v3CamPos", transform.worldToLocalMatrix.MultiplyPoint3x4(position));
        GetComponent<Renderer>().sharedMaterial.SetVector("v3LightDir", vector);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fIntensity", Intensity);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fDensity", g);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fIllumination", f);
                                                                                                             
        GetComponent<Renderer>().sharedMaterial.SetFloat("fCameraHeight", fCameraHeight);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fCameraHeight2", fCameraHeight2);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fInnerRadius", fInnerRadius);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fInnerRadius2", fInnerRadius2);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fOuterRadius", fOuterRadius);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fOuterRadius2", fOuterRadius2);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fScaledOuterRadius", fScaledOuterRadius);
        GetComponent<Renderer>().sharedMaterial.SetFloat("fScaleDepth", fScaleDepth);

        // Restores the scale that was set to one above.
        transform.localScale = scale;
    }
}
