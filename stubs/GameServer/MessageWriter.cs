// Stands in for the game server: builds one frame in the client's ProtocolManager framing (UInt32
// length of the rest, protocol id byte, UInt16 message type, fields) with the layouts of its
// BgoProtocolReader (a string or list is a UInt16 count first, a card GUID a UInt32).
using System.IO;
using System.Text;

namespace GameServer
{
    public class MessageWriter : BinaryWriter
    {
        public MessageWriter(Protocol protocol, ushort type)
            : base(new MemoryStream())
        {
            Protocol = protocol;
            Type = type;
            Write(0u);
            Write((byte)protocol);
            Write(type);
        }

        public Protocol Protocol { get; private set; }

        public ushort Type { get; private set; }

        public override void Write(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write((ushort)data.Length);
            Write(data);
        }

        public byte[] GetFrame()
        {
            Flush();
            byte[] frame = ((MemoryStream)BaseStream).ToArray();
            BinaryWriter length = new BinaryWriter(new MemoryStream(frame));
            length.Write((uint)(frame.Length - 4));
            return frame;
        }
    }
}
