/*
 * Scenery placement read from the server. Read takes the name, position, rotation and scale in
 * that order, and replaces the name given to the constructor.
 */
using UnityEngine;

// Where a named piece of sector scenery stands.
public class Desc : IProtocolRead
{
    public string name = string.Empty;
    public Vector3 position = Vector3.zero;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 scale = Vector3.one;

    public Desc(string name)
    {
        this.name = name;
    }

    public virtual void Read(BgoProtocolReader r)
    {
        name = r.ReadString();
        position = r.ReadVector3();
        rotation = r.ReadQuaternion();
        scale = r.ReadVector3();
    }
}
