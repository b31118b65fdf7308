/*
 * Reads values from an in-memory byte array, where each string is a two-byte length followed by
 * UTF-8 bytes.
 */
using System;
using System.IO;
using System.Text;

namespace WpfTesting
{
    public class ProtocolReader : BinaryReader
    {
        public ProtocolReader(byte[] buffer)
            :base(new MemoryStream(buffer))
        { }

        public int ReadLength()
        {
            return ReadUInt16();
        }

        /// <summary>
        /// The unsigned 16-bit length prefix is little-endian, so bytes 03 00 give 3; a zero length
        /// returns an empty string and reads no further bytes.
        /// </summary>
        public override string ReadString()
        {
            int length = ReadLength();

            if (length > 0)
            {
                byte[] data = new byte[length];

                Read(data, 0, data.Length);

                return Encoding.UTF8.GetString(data);
            }
            return String.Empty;
        }
    }
}
