using UnityEngine;

// A named point on a model (weapon mount, sticker place, ...) as the world card describes it.
public class SpotDesc : IProtocolRead
{
    public string ObjectPointName { get; private set; }

    public ushort ObjectPointServerHash { get; private set; }

    public SpotType Type { get; private set; }

    public Vector3 LocalPosition { get; private set; }

    public Quaternion LocalRotation { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        ObjectPointName = r.ReadString();
        ObjectPointServerHash = r.ReadUInt16();
        Type = (SpotType)r.ReadByte();
        LocalPosition = r.ReadVector3();
        LocalRotation = r.ReadQuaternion();
    }
}
