/*
 * Fires a gun by playing a random sound, spawning a muzzle effect that is destroyed after
 * MuzzleLifetime, and shooting a bullet through the base MakeShot path. Bullets are created per
 * shot from BulletPrefab, placed far away when created, and destroyed through their Destroyed
 * handler.
 */
using UnityEngine;

public class GenericGun : AbstractGun
  {
  public GameObject Muzzle;
  public float MuzzleLifetime = 2.0f;

  public AudioClip[] FireSounds;
  /// <summary>
  /// This field is static, so the no-repeat rule is shared by every GenericGun rather than kept per
  /// gun.
  /// </summary>
  public static int LastSoundIndex = 0;
  public float SoundVolume = 1.0f;
  public AudioRolloffMode RolloffMode;

  AudioSource gunAudio;

  // Place unused bullets far away
  readonly Vector3 farAway = new Vector3(50000, 50000, 50000);

  void Awake()
    {
    gunAudio = gameObject.AddComponent<AudioSource>();
    gunAudio.spatialBlend = 1;
    gunAudio.volume = SoundVolume;
    gunAudio.rolloffMode = this.RolloffMode;
    gunAudio.minDistance = 10;
    gunAudio.maxDistance = gunAudio.minDistance * 256;
    gunAudio.playOnAwake = false;
    gunAudio.loop = false;
    }

  public override void Fire(SpaceObject target)
    {
    base.Fire(target);

    this.PlayFireSound();

    // Instantiate "Zudel"
    if (Muzzle != null)
      {
      GameObject zudel = (GameObject)GameObject.Instantiate(Muzzle);
      zudel.transform.position = this.transform.position;
      zudel.transform.rotation = this.transform.rotation;
      GameObject.Destroy(zudel, MuzzleLifetime);
      }

    // Instantiate "Bullets"
    LaunchBullet();
    }

  void LaunchBullet()
    {
    this.MakeShot();
    this.SaveLastTargetPosition();
    }

  protected override Vector3 GetShotOrigin()
    {
    return this.transform.position;
    }

  protected override BulletScript GetNextBullet()
    {
    GameObject go = (GameObject)GameObject.Instantiate(this.BulletPrefab);
    BulletScript bulletScript = go.AddComponent<BulletScript>();
    // Each bullet gets its own GameObject, so the handler destroys it rather than keeping it for
    // reuse.
    bulletScript.Destroyed = new BulletScript.DestroyedEventHandler(this.DestroyBullet);
    bulletScript.transform.position = farAway;
    return bulletScript;
    }

  void DestroyBullet(BulletScript bulletScript)
    {
    GameObject.Destroy(bulletScript.gameObject);
    }

  void PlayFireSound()
    {
    if (FireSounds == null)
      return;
    if (FireSounds.Length == 0)
      return;
    // Avoids repeating the previous index by stepping to the next one, wrapping around. With 3
    // clips and a last index of 2, a roll of 2 becomes 0. With a single clip, the index stays 0.
    int random = UnityEngine.Random.Range(0, FireSounds.Length);
    if (FireSounds.Length != 0)
      {
      if (random == LastSoundIndex)
        {
        random++;
        random %= FireSounds.Length;
        }
      }
    LastSoundIndex = random;
    gunAudio.clip = FireSounds[random];
    gunAudio.Play();
    }
  }
