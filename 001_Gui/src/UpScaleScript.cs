/*
 * Grows this object from ScaleFrom to ScaleTo over TimeinSecs after a wait of DelayInSec, and can
 * fade its material alpha from 0 to 1 at the same time. The component then removes itself.
 */
using UnityEngine;


public class UpScaleScript : MonoBehaviour
{
    public float ScaleFrom = 0.1f;
    public float ScaleTo = 1.0f;
    public float TimeinSecs = 2.0f;
    public float DelayInSec = 2.0f;
    public bool MaterialAlphaFadeIn = true;

    float startTime = 0;

    void Start()
    {
        // Real time since startup is used, so changes to the time scale do not slow the effect.
        startTime = Time.realtimeSinceStartup + DelayInSec;

        transform.localScale = Vector3.one * ScaleFrom;

        if (MaterialAlphaFadeIn)
        {
            SetOpacity(0);
        }
    }

    void Update()
    {
        if (Time.realtimeSinceStartup < startTime) //only start if we wait
            return;

        // Example with the defaults: one second after the delay, 1 / 2 = 0.5 gives scale 0.1 + 0.9
        // × 0.5 = 0.55.
        float slerpvalue = (Time.realtimeSinceStartup - startTime) / TimeinSecs;

        slerpvalue = Mathf.Clamp(slerpvalue, 0f, 1f);

        if (Mathf.Abs(slerpvalue - 1) < 0.000001f)
        {
            // Destroy takes effect at the end of the frame, so the final opacity and scale below
            // are still applied.
            Destroy(this);
        }

        if (MaterialAlphaFadeIn)
        {
            SetOpacity(slerpvalue);
        }

        transform.localScale = Vector3.Lerp(Vector3.one * ScaleFrom, Vector3.one * ScaleTo, slerpvalue);
    }

    void SetOpacity(float opacity)
    {
        // Reading material gives this renderer its own material instance, so the fade does not
        // change other objects.
        var col = GetComponent<Renderer>().material.color;
        GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, opacity);
    }
}
