using UnityEngine;

// A death animation built into a ship model; the ship's remains stay for modelLifeTime seconds.
public class CustomExplosion : MonoBehaviour
{
    public GameObject ExplosionPrefab;
    public float modelLifeTime = 3f;

    public void Play()
    {
        if (ExplosionPrefab != null)
        {
            Instantiate(ExplosionPrefab, transform.position, transform.rotation);
        }
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
