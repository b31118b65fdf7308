using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Network
{
    // The game server connection. Every frame, both ways, is: UInt32 length of the rest
    // (little-endian), the BgoProtocol.ProtocolID byte, the UInt16 message type and its fields.
    // A frame the client sends may carry several type+fields pairs (batched in UpdateMessage); the
    // server sends one message a frame. The client's first frame is Login/Session with the
    // session string from the start arguments.
    public class ProtocolManager
    {
        private const int LengthSize = 4;

        private const ushort SessionMessage = 1;

        private readonly Dictionary<BgoProtocol.ProtocolID, BgoProtocol> protocols = new Dictionary<BgoProtocol.ProtocolID, BgoProtocol>();

        // Frames read by the receiving thread, handed to the protocols in Update; also guards
        // client and lostReason, which that thread reads and sets.
        private readonly Queue<byte[]> received = new Queue<byte[]>();

        private TcpClient client;

        private string lostReason;

        public string Host { get; private set; }

        public bool IsConnected
        {
            get
            {
                lock (received)
                {
                    return client != null;
                }
            }
        }

        public void Connect(string host, int port, string session)
        {
            Host = host;
            TcpClient connecting = new TcpClient();
            try
            {
                connecting.NoDelay = true;
                connecting.Connect(host, port);
            }
            catch (SocketException e)
            {
                connecting.Close();
                lock (received)
                {
                    lostReason = e.Message;
                }
                return;
            }
            lock (received)
            {
                client = connecting;
                lostReason = null;
            }
            Thread thread = new Thread(Receive);
            thread.IsBackground = true;
            thread.Start(connecting);

            BgoProtocolWriter bw = new BgoProtocolWriter();
            bw.Write(SessionMessage);
            bw.Write(session);
            Send(BgoProtocol.ProtocolID.Login, bw);
        }

        public void Disconnect(string reason)
        {
            TcpClient closing;
            string lost;
            lock (received)
            {
                closing = client;
                lost = lostReason;
                client = null;
                lostReason = null;
                received.Clear();
            }
            if (closing == null && lost == null)
            {
                return;
            }
            if (closing != null)
            {
                closing.Close();
            }
            Game.OnDisconnect(reason);
        }

        public void RegisterProtocol(BgoProtocol protocol)
        {
            protocols[protocol.ID] = protocol;
            protocol.Manager = this;
        }

        public void UnregisterProtocol(BgoProtocol.ProtocolID id)
        {
            BgoProtocol protocol;
            if (protocols.TryGetValue(id, out protocol))
            {
                protocols.Remove(id);
                protocol.Manager = null;
            }
        }

        public void UnregisterProtocol(BgoProtocol protocol)
        {
            if (GetProtocol(protocol.ID) == protocol)
            {
                UnregisterProtocol(protocol.ID);
            }
        }

        public BgoProtocol GetProtocol(BgoProtocol.ProtocolID id)
        {
            BgoProtocol protocol;
            protocols.TryGetValue(id, out protocol);
            return protocol;
        }

        public void Update()
        {
            while (true)
            {
                byte[] frame;
                lock (received)
                {
                    if (received.Count == 0)
                    {
                        break;
                    }
                    frame = received.Dequeue();
                }
                Dispatch(frame);
            }
            string lost;
            lock (received)
            {
                lost = lostReason;
            }
            if (lost != null)
            {
                Disconnect(lost);
            }
        }

        public void LateUpdate()
        {
            foreach (BgoProtocol protocol in new List<BgoProtocol>(protocols.Values))
            {
                protocol.UpdateMessage();
            }
        }

        internal void Send(BgoProtocol.ProtocolID id, BgoProtocolWriter bw)
        {
            byte[] body = bw.GetBytes();
            byte[] frame = new byte[LengthSize + 1 + body.Length];
            BinaryPrimitives.WriteUInt32LittleEndian(frame, (uint)(body.Length + 1));
            frame[LengthSize] = (byte)id;
            Buffer.BlockCopy(body, 0, frame, LengthSize + 1, body.Length);
            TcpClient current;
            lock (received)
            {
                current = client;
            }
            if (current == null)
            {
                Debug.LogWarning("Not connected, " + id + " message dropped");
                return;
            }
            try
            {
                current.GetStream().Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                Lost(current, e.Message);
            }
        }

        private void Dispatch(byte[] frame)
        {
            if (frame.Length < 3)
            {
                Debug.LogError("Frame of " + frame.Length + " bytes is too short");
                return;
            }
            BgoProtocol protocol = GetProtocol((BgoProtocol.ProtocolID)frame[0]);
            if (protocol == null)
            {
                Debug.LogError("No protocol registered for " + (BgoProtocol.ProtocolID)frame[0]);
                return;
            }
            BgoProtocolReader br = new BgoProtocolReader(frame, 1, frame.Length - 1);
            ushort msgType = br.ReadUInt16();
            try
            {
                protocol.ParseMessage(msgType, br);
            }
            catch (Exception e)
            {
                // One bad message must not hold up the ones behind it.
                Debug.LogError(protocol.ID + " message " + msgType + ": " + e);
            }
        }

        private void Receive(object state)
        {
            TcpClient own = (TcpClient)state;
            string reason = "Connection closed by server";
            try
            {
                NetworkStream stream = own.GetStream();
                byte[] header = new byte[LengthSize];
                while (ReadFully(stream, header))
                {
                    byte[] frame = new byte[BinaryPrimitives.ReadUInt32LittleEndian(header)];
                    if (!ReadFully(stream, frame))
                    {
                        break;
                    }
                    lock (received)
                    {
                        if (client != own)
                        {
                            return;
                        }
                        received.Enqueue(frame);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                reason = e.Message;
            }
            Lost(own, reason);
        }

        private void Lost(TcpClient connection, string reason)
        {
            lock (received)
            {
                // A connection closed by Disconnect is no longer the current one: nothing to report.
                if (client == connection && lostReason == null)
                {
                    lostReason = reason;
                }
            }
        }

        private static bool ReadFully(NetworkStream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read == 0)
                {
                    return false;
                }
                offset += read;
            }
            return true;
        }
    }
}
