/*
 * Each public method is one cue a cutscene can call in any order. The open and close cues go
 * through PlayClip, which sets the clip's speed before playing it. The light cues go through
 * SetLight, whose pulsing flag is what Update reads each frame to drive the light's intensity.
 */
using UnityEngine;

// The FTL trap of the cutscenes: its open and close animations, the pulse effect and the loading
// light, which is off, pulsing or fully lit.
public class FtlTrapBehaviour : MonoBehaviour
{
    [SerializeField] private Animation trapAnimation;
    [SerializeField] private string openClip = "open";
    [SerializeField] private string closeClip = "close";
    /// <summary>
    /// The close clip plays at this fraction of its normal speed, so 0.25 is a quarter.
    /// </summary>
    [SerializeField] private float slowCloseSpeed = 0.25f;
    [SerializeField] private ParticleSystem pulseEffect;
    [SerializeField] private Light loadingLight;
    [SerializeField] private float fullIntensity = 1f;
    [SerializeField] private float pulsesPerSecond = 1f;

    private bool pulsing;

    public void PlayOpenAnim()
    {
        PlayClip(openClip, 1f);
    }

    public void PlayCloseAnimSlowly()
    {
        PlayClip(closeClip, slowCloseSpeed);
    }

    public void StartPulseEffect()
    {
        if (pulseEffect != null)
        {
            pulseEffect.Play();
        }
    }

    public void EnablePulsingLoadingLight()
    {
        SetLight(true, true);
    }

    public void EnableFullLoadingLight()
    {
        SetLight(true, false);
        loadingLight.intensity = fullIntensity;
    }

    public void DisableLoadingLight()
    {
        SetLight(false, false);
    }

    private void Update()
    {
        if (pulsing)
        {
            // A sine mapped to 0..1 with one cycle per 1/pulsesPerSecond seconds: at 1 pulse per
            // second, Time.time 0.25 gives 1 (full) and 0.75 gives 0 (dark).
            float wave = 0.5f + 0.5f * Mathf.Sin(Time.time * pulsesPerSecond * 2f * Mathf.PI);
            loadingLight.intensity = fullIntensity * wave;
        }
    }

    private void PlayClip(string clip, float speed)
    {
        if (trapAnimation == null || trapAnimation[clip] == null)
        {
            Debug.LogError("FtlTrapBehaviour: no animation " + clip);
            return;
        }
        trapAnimation[clip].speed = speed;
        trapAnimation.Play(clip);
    }

    private void SetLight(bool on, bool pulse)
    {
        if (loadingLight == null)
        {
            // With no light assigned, pulsing is cleared so Update never touches the missing
            // light.
            pulsing = false;
            return;
        }
        loadingLight.enabled = on;
        pulsing = pulse;
    }
}
