using System.IO;
using System.Text;
using UnityEngine;

// Body of one message: the protocol writes the message type first, then the fields. Numbers are
// little-endian, strings a UInt16 byte count and UTF-8, as in the launcher's ProtocolWriter.
public class BgoProtocolWriter : BinaryWriter
{
    public BgoProtocolWriter()
        : base(new MemoryStream())
    {
    }

    public override void Write(string value)
    {
        byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
        Write((ushort)data.Length);
        Write(data);
    }

    public void Write(Vector2 value)
    {
        Write(value.x);
        Write(value.y);
    }

    public void Write(Vector3 value)
    {
        Write(value.x);
        Write(value.y);
        Write(value.z);
    }

    public void Write(Euler3 value)
    {
        Write(value.pitch);
        Write(value.yaw);
        Write(value.roll);
    }

    public void Write(IProtocolWrite value)
    {
        value.Write(this);
    }

    public byte[] GetBytes()
    {
        Flush();
        return ((MemoryStream)BaseStream).ToArray();
    }
}
