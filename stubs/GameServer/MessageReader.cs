// Stands in for the game server: reads the fields of one client frame in the layouts of the
// client's BgoProtocolWriter (little-endian numbers, a string is a UInt16 byte count and UTF-8).
using System.IO;
using System.Text;

namespace GameServer
{
    public class MessageReader : BinaryReader
    {
        public MessageReader(byte[] data, int index, int count)
            : base(new MemoryStream(data, index, count))
        {
        }

        public bool AtEnd
        {
            get { return BaseStream.Position >= BaseStream.Length; }
        }

        public byte[] ReadRest()
        {
            return ReadBytes((int)(BaseStream.Length - BaseStream.Position));
        }

        public override string ReadString()
        {
            int length = ReadUInt16();
            return Encoding.UTF8.GetString(ReadBytes(length));
        }
    }
}
