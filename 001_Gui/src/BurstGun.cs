/*
 * Each Fire does the base handling and then starts a coroutine that makes BurstCount shots,
 * BurstInterval seconds apart. Every shot starts at the gun's own position and uses a freshly
 * instantiated bullet that destroys its object when it arrives.
 */
using System.Collections;
using UnityEngine;

// A gun that answers each reported shot with a quick burst of bullets.
public class BurstGun : AbstractGun
{
    public BurstGunType BurstGunType;
    public GunSoundPlayer GunSoundPlayer;
    public int BurstCount = 3;
    public float BurstInterval = 0.08f;

    public override void Fire(SpaceObject target)
    {
        base.Fire(target);
        StartCoroutine(Burst());
    }

    private IEnumerator Burst()
    {
        for (int i = 0; i < BurstCount; i++)
        {
            MakeShot();
            SaveLastTargetPosition();
            // With the defaults, shots go out at 0, 0.08 and 0.16 s; the wait after the last shot
            // only delays the coroutine's end.
            yield return new WaitForSeconds(BurstInterval);
        }
    }

    protected override Vector3 GetShotOrigin()
    {
        return transform.position;
    }

    protected override BulletScript GetNextBullet()
    {
        if (BulletPrefab == null)
        {
            return null;
        }
        GameObject bullet = (GameObject)Instantiate(BulletPrefab);
        BulletScript bulletScript = bullet.AddComponent<BulletScript>();
        // Each bullet owns its own instance, so it removes it on arrival.
        bulletScript.Destroyed = b => Destroy(b.gameObject);
        return bulletScript;
    }
}
