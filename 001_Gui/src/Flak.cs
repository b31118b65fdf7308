using UnityEngine;

/// <summary>
/// Flak cannon: a single reusable explosion particle system follows the primary mount, plus muzzle
/// effect and volley sound.
/// </summary>
public class Flak : Weapon
  {
  public GameObject Explosion;
  public bool m_createFlakExplosion = true;
  [HideInInspector]
  public GameObject ExplosionInstance;
  private ParticleSystem explosionParticleSystem;

  private float explosionEmissionRate;
  public static float ExplosionEmissionRateMultiplier = 1.0f;

  public Transform MuzzleSpot;
  public GameObject MuzzleEffect;

  // Settings for VolleyClip
  public AudioClip VolleyClip;
  public float AudioInnerSphereRadius = 200;
  public float AudioOuterSphereRadius = 300;
  public float AudioDistance = 50.0f;
  public float AudioDelay = 0.5f;
  public float VolleyVolume = 1.0f;
  public float VolleyMinDistance = 1.0f;

  // Settings for ExplosionsLoop
  public AudioClip ExplosionsLoop;
  public AudioClip ExplosionsEnd;
  public float ExplosionsVolume = 1.0f;
  public float ExplosionMinDistance = 1.0f;

  // for debug
  public bool DebugFire = false;
  public float DebugFireInterval = 0.0f;
  private float lastDebugFireTime = float.NegativeInfinity;

  // cached
  private Transform _transform;
  private GameObject muzzle;
  AudioSource gunAudio;

  // Use this for initialization
  void Awake()
  {
    _transform = transform;
    
    gunAudio = gameObject.AddComponent<AudioSource>();
    gunAudio.spatialBlend = 1;
    gunAudio.volume = VolleyVolume;
    gunAudio.minDistance = VolleyMinDistance;
    // Audible range is 256 times the min distance, e.g. 1 gives 256.
    gunAudio.maxDistance = gunAudio.minDistance*256;
    gunAudio.clip = VolleyClip;
    gunAudio.playOnAwake = false;
    gunAudio.loop = false;

    if (Explosion != null && ExplosionInstance == null)
    {
      // The explosion is parented to the gun, so it moves and is destroyed with it.
      ExplosionInstance = Instantiate(Explosion, transform.position, transform.rotation) as GameObject;
      ExplosionInstance.transform.parent = _transform;
      explosionParticleSystem = ExplosionInstance.GetComponentInChildren<ParticleSystem>();
      // The base rate is cached so the global multiplier scales from it instead of compounding.
      explosionEmissionRate = explosionParticleSystem.emissionRate;
    }
  }

  void Update()
  {
    if (DebugFire && Time.time - lastDebugFireTime > DebugFireInterval)
    {
      lastDebugFireTime = Time.time;
      Fire(null);
    }
  }

  bool IsPrimaryWeapon()
  {
    return (this.WeaponLocationId == WeaponLocationId.Primary);
  }

  public override void Fire(SpaceObject target)
  {
    if (this.HighQuality)
    {
      // Only the primary mount draws the shared explosion; other mounts destroy their own instance
      // and play nothing.
      if (IsPrimaryWeapon() == false)
      {
        // There is now more than one FlakCannon.
        // There is still only one "ExplosionInstance", so if all FlakCannon mounts start dropping
        // explosives all over the place, I don't know where to draw them.
        if (ExplosionInstance != null)
        {
          // Just get rid of the explosion instance.
          // We may choose not to do this in the future.
          // We cannot draw from several mounts at once now anyway.

          GameObject.Destroy(ExplosionInstance);
        }
        return;
      }


      // A destroyed instance compares equal to null, so this skips mounts whose instance was
      // removed above.
      if (_transform != null && ExplosionInstance != null)
      {
        if (explosionParticleSystem.isPlaying == false)
        {
          explosionParticleSystem.Play();
        }

        explosionParticleSystem.emissionRate = this.explosionEmissionRate * ExplosionEmissionRateMultiplier;

        ExplosionInstance.transform.position = _transform.position;
        ExplosionInstance.transform.rotation = _transform.rotation;
        FlakExplosionTimer et = ExplosionInstance.GetComponentInChildren<FlakExplosionTimer>();
        // Once less than half the duration remains, the stop timer is reset to the full duration
        // so sustained fire keeps it emitting.
        if (explosionParticleSystem.isPlaying && et.m_lifeTime < explosionParticleSystem.duration / 2)
          et.m_lifeTime = explosionParticleSystem.duration;
      }

      if (MuzzleEffect != null)
      {
        GameObject.Instantiate(MuzzleEffect, MuzzleSpot.position, MuzzleSpot.rotation);
      }
      gunAudio.Play();
    }
  }
}
