/*
 * Visual side of a missile. Start begins a looping 3D sound. Terminate spawns an explosion effect,
 * hides the missile and removes it from the object registry, while its trail and children fade
 * out.
 */
using UnityEngine;


public class MissileScript : SingleLODListener
{
    private const float hitDistance = 3f;
    private const float terminatingDuration = 2f;

    public AudioClip LoopClip;
    public float Volume = 1f;
    public float MinDistance = 1f;
    public SpaceObject HitTarget;

    private AudioSource missileAudio;

    private void Start()
    {
        MakeMissileAudio();
    }

    protected override void OnSwitched(bool value)
    {
    }

    private void MakeMissileAudio()
    {
        missileAudio = gameObject.AddComponent<AudioSource>();
        missileAudio.playOnAwake = true;
        missileAudio.volume = Volume;
        missileAudio.minDistance = MinDistance;
        // Sound fades out over 256 times the minimum distance, so MinDistance 2 gives a 512-unit
        // range; spatialBlend 1 makes the sound fully 3D.
        missileAudio.maxDistance = missileAudio.minDistance * 256;
        missileAudio.clip = LoopClip;
        missileAudio.loop = true;
        missileAudio.spatialBlend = 1;
        missileAudio.Play();
    }

    public void Update()
    {
    }

    public void Terminate()
    {
        // The explosion runs first because it reads position, rotation, card and tier from
        // SpaceObject, which the removal step unregisters.
        TriggerExplosion();
        RemoveMissileGameObject();
    }

    public void TriggerExplosion()
    {
        // Assumes the attached SpaceObject is a Missile.
        var missile = SpaceObject as Missile;
        var explosionArgs = new MissileExplosionArgs();
        explosionArgs.ExplosionView = missile.MissileCard.ExplosionView;
        explosionArgs.ExplosionTier = missile.Tier;
        explosionArgs.ExplosionRange = missile.EffectRadius;

        Vector3 targetPosition = missile.Position;

        // Notify camera of hit!
        if (SpaceLevel.GetLevel().GetPlayerShip() == HitTarget)
        {
            SpaceLevel.GetLevel().SpaceCamera.OnHitted();
        }

        ExplosionEffectState state = new ExplosionEffectState(targetPosition, missile.Rotation, explosionArgs);
        FXManager.Instance.PutEffect(state);
    }

    public void RemoveMissileGameObject()
    {
        var trailRenderer = GetComponentInChildren<TrailRenderer>();
        // The cleanup delay matches the trail lifetime so the trail can finish drawing; without a
        // trail renderer the delay is 5 seconds.
        var trailDuration = trailRenderer != null ? trailRenderer.time : 5f;

        MeshRenderer meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();

        if (meshRenderer)
        {
            meshRenderer.enabled = false;
        }

        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            // Turning off looping lets particles already emitted finish instead of being cut off.
            ps.loop = false;
        }

        foreach (Transform child in transform)
        {
            // Children are detached so each one survives until its own delayed destroy.
            child.parent = null;
            Destroy(child.gameObject, trailDuration);
        }

        Destroy(transform.gameObject, trailDuration);

        SpaceLevel.GetLevel().GetObjectRegistry().Remove(SpaceObject.ObjectID, RemovingCause.Death);
    }
}
