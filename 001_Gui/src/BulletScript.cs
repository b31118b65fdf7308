/*
 * Launch places the bullet and aims it. Update then moves it each frame at a constant speed until
 * it reaches the aim point, where it stops and raises Destroyed once; the subscriber decides what
 * becomes of the object.
 */
using UnityEngine;

// A bullet flying from the gun to its aim point; the gun is told when it arrives.
public class BulletScript : MonoBehaviour
{
    public delegate void DestroyedEventHandler(BulletScript bullet);

    public DestroyedEventHandler Destroyed;

    private Vector3 destination;
    private float speed;
    private bool flying;

    public void Launch(Vector3 origin, Vector3 aimPoint, float bulletSpeed)
    {
        transform.position = origin;
        // LookRotation needs a non-zero direction, so a shot aimed at its own origin keeps its
        // current rotation.
        if (aimPoint != origin)
        {
            transform.rotation = Quaternion.LookRotation(aimPoint - origin);
        }
        destination = aimPoint;
        speed = bulletSpeed;
        flying = true;
    }

    private void Update()
    {
        if (!flying)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        // MoveTowards never overshoots, so exact equality ends the flight. For example, at speed
        // 100 a 0.5 s frame covers 50 units, and a final step shorter than that lands exactly on
        // the target.
        if (transform.position == destination)
        {
            flying = false;
            if (Destroyed != null)
            {
                Destroyed(this);
            }
        }
    }
}
