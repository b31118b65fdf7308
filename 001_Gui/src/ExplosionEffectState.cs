/*
 * Picks an explosion prefab from Resources, by faction and tier for ships or by view and tier for
 * missiles, and runs it through the EffectState stages. OnLaunch instantiates and scales it,
 * OnUpdate moves it each frame and reports the end after LifeTime seconds, and OnTerminate
 * destroys it. EvaluateQuality gives 1 near the main camera and 0 beyond FarDistance.
 */
using UnityEngine;

// A ship or missile explosion: its prefab is placed where the object died and drifts on with the
// object's last speed until its lifetime is over.
public class ExplosionEffectState : EffectState
{
    private const float LifeTime = 5f;
    // Beyond this camera distance only the simplest version of an explosion is worth showing.
    private const float FarDistance = 3000f;

    private readonly string prefabName;
    private readonly Vector3 position;
    private readonly Quaternion rotation;
    private readonly float speed;
    private readonly float scale;
    private GameObject explosion;
    private float startTime;

    /// <summary>
    /// Ship explosions keep the prefab's own scale of 1. The path joins faction and tier: if
    /// Faction prints as Colonial and Tier is 2, it is Fx/Explosions/ShipExplosionColonialT2.
    /// </summary>
    public ExplosionEffectState(Vector3 position, Quaternion rotation, ShipExplosionArgs args, float speed)
        : this(EffectCategory.ShipExplosion, "Fx/Explosions/ShipExplosion" + args.Faction + "T" + args.Tier, position, rotation, speed, 1f)
    {
    }

    /// <summary>
    /// Scale is ExplosionRange divided by 100, so a range of 250 gives 2.5; a range of 0 or less
    /// falls back to 1. Speed defaults to 0, so these explosions stay in place.
    /// </summary>
    public ExplosionEffectState(Vector3 position, Quaternion rotation, MissileExplosionArgs args, float speed = 0f)
        : this(EffectCategory.MissileExplosion, "Fx/Explosions/Missile" + args.ExplosionView + "T" + args.ExplosionTier, position, rotation, speed,
               args.ExplosionRange > 0f ? args.ExplosionRange / 100f : 1f)
    {
    }

    private ExplosionEffectState(EffectCategory category, string prefabName, Vector3 position, Quaternion rotation, float speed, float scale)
        : base(category)
    {
        this.prefabName = prefabName;
        this.position = position;
        this.rotation = rotation;
        this.speed = speed;
        this.scale = scale;
    }

    public GameObject Explosion
    {
        get { return explosion; }
    }

    public override int EvaluateQuality()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return 1;
        }
        // Distance is measured from the start position, not from where the explosion has drifted
        // to.
        return (camera.transform.position - position).magnitude < FarDistance ? 1 : 0;
    }

    protected override void OnLaunch()
    {
        startTime = Time.time;
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogWarning("Explosion prefab " + prefabName + " was not found");
            // Without a prefab the effect still runs out its lifetime, because OnUpdate and
            // OnTerminate skip a null explosion.
            return;
        }
        explosion = (GameObject)Object.Instantiate(prefab, position, rotation);
        explosion.transform.localScale = Vector3.one * scale;
    }

    protected override bool OnUpdate()
    {
        if (explosion != null)
        {
            // Movement follows the start rotation's forward axis at speed units per second.
            explosion.transform.position += rotation * Vector3.forward * (speed * Time.deltaTime);
        }
        // startTime is set only in OnLaunch, so Launch has to come before the first Update.
        return Time.time - startTime >= LifeTime;
    }

    protected override void OnTerminate()
    {
        if (explosion != null)
        {
            Object.Destroy(explosion);
            explosion = null;
        }
    }
}
