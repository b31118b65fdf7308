using UnityEngine;

// A course the server sets for an object: from the frame it starts at, the object keeps the given
// linear and turning speeds, in the gear it flies (as GameProtocol.SetGear asks), until the next
// maneuver.
public class Maneuver : IProtocolRead
{
    public Vector3 LinearSpeed;
    public Vector3 AngularSpeed;
    public Gear Gear;

    public MovementFrame NextFrame(MovementFrame previous, float time)
    {
        if (previous == null || !previous.valid)
        {
            return MovementFrame.Invalid;
        }
        MovementFrame start = new MovementFrame(previous.position, previous.rotation, LinearSpeed, AngularSpeed);
        return start.GetFutureFrame(time);
    }

    public void Read(BgoProtocolReader r)
    {
        LinearSpeed = r.ReadVector3();
        AngularSpeed = r.ReadVector3();
        Gear = (Gear)r.ReadByte();
    }
}
