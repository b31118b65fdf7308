using UnityEngine;

// A rotation as pitch, yaw and roll in degrees (Unity's x, y and z Euler angles).
public class Euler3
{
    public float pitch;
    public float yaw;
    public float roll;

    public Euler3(float pitch, float yaw, float roll)
    {
        this.pitch = pitch;
        this.yaw = yaw;
        this.roll = roll;
    }

    // The rotation that turns the forward axis onto direction without rolling, e.g. (1, 0, 0)
    // gives yaw 90 and (0, 1, 0) gives pitch -90.
    public static Euler3 Direction(Vector3 direction)
    {
        float horizontal = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
        float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        float pitch = -Mathf.Atan2(direction.y, horizontal) * Mathf.Rad2Deg;
        return new Euler3(pitch, yaw, 0f);
    }
}
