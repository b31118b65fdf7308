/*
 * Turns an atmosphere object with the camera and dims its colour by the camera's angle to the sun,
 * throttled by the update limiter.
 */
using UnityEngine;

public class PlanetAtmosphere : MonoBehaviour
{
    public Camera movingCamera;

    public GameObject atmosphereLayer1;
    public Transform sunPosition;
    public Color atmospehreColor;

    UpdateLimiter updateLimiter = new UpdateLimiter(25);

    void Start()
    {

    }

    void Update()
    {
        if (!updateLimiter.CanUpdate())
        {
            return;
        }

        if (movingCamera != null)
        {
            transform.rotation = movingCamera.transform.rotation;

            if (atmosphereLayer1 != null && sunPosition != null)
            {
                Vector3 vector = (sunPosition.position - transform.position).normalized;
                // The factor is 1 when the camera looks opposite the planet-to-sun direction and
                // is floored at 0.5 otherwise.
                float r = Mathf.Clamp(Vector3.Dot(-movingCamera.transform.forward, vector), 0.5f, 1f);
                // Renderer.material gives this renderer its own material instance.
                atmosphereLayer1.GetComponent<Renderer>().material.color = atmospehreColor * r;
            }
        }
    }
}
