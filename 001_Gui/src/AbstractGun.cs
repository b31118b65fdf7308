/*
 * Stores the target passed to Fire and leaves the firing to subclasses, which supply the next
 * bullet and the shot origin and call MakeShot. They then call SaveLastTargetPosition so the next
 * aim can estimate how fast the target moves.
 */
using UnityEngine;

// A weapon that shoots bullets at its target, leading a moving target by its speed since the last shot.
public abstract class AbstractGun : Weapon
{
    public GameObject BulletPrefab;
    public float BulletSpeed = 1000f;
    public float Range = 1500f;

    protected SpaceObject target;

    private SpaceObject lastTarget;
    private Vector3 lastTargetPosition;
    private float lastTargetTime;

    public override void Fire(SpaceObject target)
    {
        this.target = target;
    }

    protected abstract Vector3 GetShotOrigin();

    protected abstract BulletScript GetNextBullet();

    protected void MakeShot()
    {
        BulletScript bullet = GetNextBullet();
        if (bullet == null)
        {
            return;
        }
        Vector3 origin = GetShotOrigin();
        bullet.Launch(origin, GetAimPoint(origin), BulletSpeed);
    }

    protected void SaveLastTargetPosition()
    {
        lastTarget = target;
        if (target != null)
        {
            lastTargetPosition = target.Position;
            lastTargetTime = Time.time;
        }
    }

    public Vector3 GetAimPoint(Vector3 origin)
    {
        // With no live target the shot flies straight ahead to full range.
        if (target == null || target.Dead)
        {
            return origin + transform.forward * Range;
        }

        Vector3 aimPoint = target.Position;
        float elapsed = Time.time - lastTargetTime;
        // The lead is applied only when the target is the one last saved and time has passed, so
        // elapsed is never zero. For example, a target that moved 100 units in 0.5 s moves at 200
        // units/s. At 1000 units away with BulletSpeed 1000, the flight takes 1 s, so the aim
        // point moves 200 units ahead.
        if (target == lastTarget && elapsed > 0f)
        {
            Vector3 targetVelocity = (aimPoint - lastTargetPosition) / elapsed;
            float flightTime = (aimPoint - origin).magnitude / BulletSpeed;
            aimPoint += targetVelocity * flightTime;
        }
        return aimPoint;
    }
}
