/*
 * Builds outgoing request messages in memory: a reserved header byte, then fields written through
 * BinaryWriter, with strings sent as a ushort byte count followed by UTF-8 bytes. GetBuffer copies
 * the bytes and puts the payload length into the header.
 */
using System.IO;
using System.Text;

namespace WpfTesting
{
    public class ProtocolWriter : BinaryWriter
    {
        MemoryStream memoryStream;

        public ProtocolWriter()
            :base(new MemoryStream())
        {
            this.memoryStream = (MemoryStream)base.BaseStream;
            //reserve message header (1 bytes)
            Write((byte)0);
        }

        public override void Write(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);

            Write((ushort)data.Length);

            if (data.Length > 0)
                Write(data, 0, data.Length);
        }

        public byte[] GetBuffer()
        {
            byte[] buffer = memoryStream.ToArray();
            WriteDataLength(buffer);
            return buffer;
        }

        private void WriteDataLength(byte[] data)
        {
            // Excludes the header itself: a 16-byte stream stores 15.
            ushort datasize = (ushort)(memoryStream.Length - 1);
            data[0] = (byte)datasize;
        }
    }
}
