using UnityEngine;

// Where an object is at one server tick and how fast it moves and turns from there.
public class MovementFrame : IProtocolRead
{
    public static readonly MovementFrame Invalid = new MovementFrame { valid = false };

    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 linearSpeed;
    // Turn rate in degrees per second around the object's own axes.
    public Vector3 angularSpeed;
    public bool valid = true;

    public MovementFrame()
    {
    }

    public MovementFrame(Vector3 position, Quaternion rotation, Vector3 linearSpeed, Vector3 angularSpeed)
    {
        this.position = position;
        this.rotation = rotation;
        this.linearSpeed = linearSpeed;
        this.angularSpeed = angularSpeed;
    }

    public Vector3 GetFuturePosition(float time)
    {
        return position + linearSpeed * time;
    }

    public Quaternion GetFutureRotation(float time)
    {
        return rotation * Quaternion.Euler(angularSpeed * time);
    }

    public MovementFrame GetFutureFrame(float time)
    {
        return new MovementFrame(GetFuturePosition(time), GetFutureRotation(time), linearSpeed, angularSpeed);
    }

    public void Read(BgoProtocolReader r)
    {
        position = r.ReadVector3();
        rotation = r.ReadQuaternion();
        linearSpeed = r.ReadVector3();
        angularSpeed = r.ReadVector3();
        valid = true;
    }
}
