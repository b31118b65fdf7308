/*
 * Counts down a lifetime each frame, then stops new particles on every legacy emitter and particle
 * system found under the object at Awake. It destroys the object once none of them has live
 * particles left. While that runs, it can drive a "_Cut" material property from the remaining
 * lifetime and dim a set of lights, so visuals fade as the last particles die out.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    [SerializeField]
    public bool m_fade;

    [SerializeField]
    public Light[] m_lightsToFade;

    [SerializeField]
    private float m_lifetime = 1.0f;

    [SerializeField]
    private float m_fadeStart = 1.0f;

    [SerializeField]
    private float m_LightFadeOut = 1.0f;

    /// <summary>
    /// Start as empty arrays so Update can loop over them even before Awake fills them.
    /// </summary>
    private ParticleEmitter[] m_emitters = new ParticleEmitter[] { };
    private ParticleSystem[] m_particleSystems = new ParticleSystem[] { };


    public float Lifetime
    {
        get { return m_lifetime; }
        set { m_lifetime = value; }
    }

    public void Awake()
    {
        // Collected once, so children added later are not tracked.
        m_emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
        m_particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
    }

    public void Update()
    {
        // Emission is switched off only on the frame the countdown crosses zero; a lifetime
        // already at zero or below skips this and goes straight to the destroy check.
        if (m_lifetime > 0)
        {
            m_lifetime -= Time.deltaTime;
            if (m_lifetime <= 0)
            {
                for (var i = 0; i < m_emitters.Length; i++)
                {
                    var emitter = m_emitters[i];
                    if (null != emitter)
                    {
                        emitter.emit = false;
                    }
                }

                for (var i = 0; i < m_particleSystems.Length; i++) {
                    var particleSystem = m_particleSystems[i];
                    if (null != particleSystem) {
                        particleSystem.enableEmission = false;
                    }
                }
            }
        }

        // From here on this is checked every frame: the object survives while any emitter or
        // particle system still has particles, and null entries, such as destroyed components,
        // count as dead.
        if (m_lifetime <= 0)
        {
            bool AllEmittersDead = true;
            for (var i = 0; i < m_emitters.Length; i++)
            {
                var emitter = m_emitters[i];
                if (null != emitter && emitter.particleCount > 0)
                {
                    AllEmittersDead = false;
                    break;
                }
            }
            ///////// PARTICLE SYSTEMS
            if (AllEmittersDead) {
                for (var i = 0; i < m_particleSystems.Length; i++) {
                    var particleSystem = m_particleSystems[i];
                    if (null != particleSystem && particleSystem.particleCount > 0) {
                        AllEmittersDead = false;
                        break;
                    }
                }
            }
            if (AllEmittersDead)
            {
                Destroy(gameObject);
            }
        }

        if (m_fade && m_lifetime <= m_fadeStart)
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                for (int j = 0; j < renderers[i].materials.Length; j++)
                {
                    if (renderers[i].materials[j].HasProperty("_Cut"))
                    {
                        // _Cut rises as lifetime falls: for example, fadeStart 1 and lifetime 0.25
                        // give 0.75.
                        renderers[i].materials[j].SetFloat("_Cut", 1 - m_lifetime / m_fadeStart);
                    }
                }
            }
        }

        if (m_lightsToFade.Length > 0 && m_lifetime <= m_LightFadeOut)
        {
            for (var i = 0; i < m_lightsToFade.Length; i++)
            {
                if (m_lightsToFade[i] == null) continue;

                float newLightIntensity = m_lightsToFade[i].intensity;

                // While lifetime is positive, the drop per frame grows as it nears zero: for
                // example, deltaTime 0.02 with 0.5 left removes 0.04. Once lifetime has expired,
                // the whole intensity is subtracted, leaving zero.
                newLightIntensity -= m_lifetime > 0 ? Time.deltaTime / m_lifetime : newLightIntensity;
                // Lights already at zero or below are left untouched.
                if (m_lightsToFade[i].intensity > 0)
                {
                    m_lightsToFade[i].intensity = newLightIntensity;
                }
            }
        }
    }
}
