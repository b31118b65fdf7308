/*
 * Runs a real ProtocolManager against a loopback TcpListener on port 0, so the OS picks a free
 * port. The test plays the server: it reads the manager's frames with a BinaryReader and writes
 * frames built by Frame. Received bytes are parsed only when the test calls manager.Update through
 * PumpFor, on the test thread, so the test decides when dispatch happens. The first test checks
 * the login frame sent on Connect, an outgoing message, and that a reply split across writes or
 * joined with others is parsed whole each time. The second checks that an unclaimed frame or one
 * whose parse throws does not stop the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Network;
using Xunit;

namespace Tests.Network
{
    // Frames written by BgoProtocolWriter go through the manager over loopback TCP.
    public class ProtocolManagerTests
    {
        /// <summary>
        /// Registered under the Room id. It throws on message type 0 so a test can send a failing
        /// message, and it records any other message as "type:string:uint", for example
        /// "4:größe:99".
        /// </summary>
        private class EchoProtocol : BgoProtocol
        {
            public readonly List<string> Parsed = new List<string>();

            public EchoProtocol() : base(ProtocolID.Room) { }

            /// <summary>
            /// Writes message type 3, the text and a fixed 7u, all of which the first test reads
            /// back on the server side.
            /// </summary>
            public void Say(string text)
            {
                BgoProtocolWriter bw = NewMessage();
                bw.Write((ushort)3);
                bw.Write(text);
                bw.Write(7u);
                SendMessage(bw);
            }

            public override void ParseMessage(ushort msgType, BgoProtocolReader br)
            {
                if (msgType == 0)
                {
                    throw new InvalidDataException("bad message");
                }
                Parsed.Add(msgType + ":" + br.ReadString() + ":" + br.ReadUInt32());
            }
        }

        // Length, protocol id, then the body, as the manager frames it.
        private static byte[] Frame(BgoProtocol.ProtocolID id, BgoProtocolWriter body)
        {
            byte[] bytes = body.GetBytes();
            MemoryStream frame = new MemoryStream();
            BinaryWriter w = new BinaryWriter(frame);
            // The length prefix counts the id byte as well as the body, hence the +1. A 10-byte
            // body gives a prefix of 11 and a frame of 15 bytes: 4 for the length, 1 for the id
            // and 10 for the body.
            w.Write((uint)(bytes.Length + 1));
            w.Write((byte)id);
            w.Write(bytes);
            return frame.ToArray();
        }

        /// <summary>
        /// Reads the 4-byte length, then that many bytes. Byte 0 is the protocol id, and the reader
        /// covers the remaining length - 1 bytes from offset 1.
        /// </summary>
        private static BgoProtocolReader ReadFrame(NetworkStream stream, out BgoProtocol.ProtocolID id)
        {
            BinaryReader r = new BinaryReader(stream);
            int length = (int)r.ReadUInt32();
            byte[] frame = r.ReadBytes(length);
            id = (BgoProtocol.ProtocolID)frame[0];
            return new BgoProtocolReader(frame, 1, length - 1);
        }

        [Fact]
        public void MessagesArriveWholeWhenSplitOrJoined()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ProtocolManager manager = new ProtocolManager();
                EchoProtocol protocol = new EchoProtocol();
                manager.RegisterProtocol(protocol);
                manager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "session-1");
                using TcpClient server = listener.AcceptTcpClient();
                NetworkStream stream = server.GetStream();
                // With a read timeout, a frame that never arrives fails the test instead of
                // hanging it.
                stream.ReadTimeout = 5000;

                BgoProtocol.ProtocolID id;
                // Connect sends a Login frame first, carrying ushort 1 and then the session string
                // given to Connect.
                BgoProtocolReader login = ReadFrame(stream, out id);
                Assert.Equal(BgoProtocol.ProtocolID.Login, id);
                Assert.Equal(1, login.ReadUInt16());
                Assert.Equal("session-1", login.ReadString());

                protocol.Say("hello");
                BgoProtocolReader request = ReadFrame(stream, out id);
                Assert.Equal(BgoProtocol.ProtocolID.Room, id);
                Assert.Equal(3, request.ReadUInt16());
                Assert.Equal("hello", request.ReadString());
                Assert.Equal(7u, request.ReadUInt32());

                BgoProtocolWriter reply = new BgoProtocolWriter();
                reply.Write((ushort)4);
                // The non-ASCII string makes the encoded length differ from the character count.
                reply.Write("größe");
                reply.Write(99u);
                byte[] frame = Frame(BgoProtocol.ProtocolID.Room, reply);

                // Three bytes are fewer than the 4-byte length prefix. After a pump nothing may be
                // parsed, so the manager must hold partial input until the rest arrives.
                stream.Write(frame, 0, 3);
                stream.Flush();
                PumpFor(manager, 100);
                Assert.Empty(protocol.Parsed);
                stream.Write(frame, 3, frame.Length - 3);

                // After the second part completes the first message, two whole frames in a single
                // write must be split into two messages, for three in total.
                byte[] two = new byte[frame.Length * 2];
                frame.CopyTo(two, 0);
                frame.CopyTo(two, frame.Length);
                stream.Write(two, 0, two.Length);

                Stopwatch watch = Stopwatch.StartNew();
                // Pumps until all three messages are parsed or 5 s pass; the assertion below
                // reports a shortfall.
                while (protocol.Parsed.Count < 3 && watch.ElapsedMilliseconds < 5000)
                {
                    PumpFor(manager, 10);
                }
                Assert.Equal(new[] { "4:größe:99", "4:größe:99", "4:größe:99" }, protocol.Parsed);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void BadOrUnclaimedMessagesDoNotHoldUpTheNext()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ProtocolManager manager = new ProtocolManager();
                EchoProtocol protocol = new EchoProtocol();
                manager.RegisterProtocol(protocol);
                manager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "s");
                using TcpClient server = listener.AcceptTcpClient();
                NetworkStream stream = server.GetStream();

                // The bad message is type 0 alone, which makes EchoProtocol throw. The good one is
                // sent first under Shop, which has no protocol registered in this manager, and
                // then under Room.
                BgoProtocolWriter bad = new BgoProtocolWriter();
                bad.Write((ushort)0);
                BgoProtocolWriter good = new BgoProtocolWriter();
                good.Write((ushort)5);
                good.Write("ok");
                good.Write(1u);
                foreach (byte[] frame in new[] { Frame(BgoProtocol.ProtocolID.Shop, good), Frame(BgoProtocol.ProtocolID.Room, bad), Frame(BgoProtocol.ProtocolID.Room, good) })
                {
                    stream.Write(frame, 0, frame.Length);
                }

                Stopwatch watch = Stopwatch.StartNew();
                while (protocol.Parsed.Count < 1 && watch.ElapsedMilliseconds < 5000)
                {
                    PumpFor(manager, 10);
                }
                // Only the last frame is recorded, so the manager must carry on past both the
                // unclaimed Shop frame and the throwing Room frame.
                Assert.Equal(new[] { "5:ok:1" }, protocol.Parsed);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// Sleeps first so the bytes written by the test can arrive, then runs one Update.
        /// </summary>
        private static void PumpFor(ProtocolManager manager, int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
            manager.Update();
        }
    }
}
