/*
 * Counts down a lifetime that starts at the particle system's duration, and stops the system once
 * it runs out. Flak extends the countdown by raising m_lifeTime while firing.
 */
using UnityEngine;


public class FlakExplosionTimer : MonoBehaviour
{
  [HideInInspector]   public float m_lifeTime;
  private ParticleSystem m_explosion;

  // Use this for initialization
  void Start()
    {
    m_explosion = gameObject.GetComponent<ParticleSystem>();
    m_lifeTime = m_explosion.duration;
    }

  void FixedUpdate()
    {
    if (m_lifeTime > 0)
      m_lifeTime -= Time.smoothDeltaTime;
    else
      {
      m_explosion.Stop();
      }

    }
  }
