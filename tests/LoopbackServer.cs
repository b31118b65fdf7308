using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Network;

namespace Tests
{
    // The server end of one of the session's protocols: the protocol is moved to a manager
    // connected to a loopback socket, which reads what the client sends; disposing gives it back to
    // the session.
    public sealed class LoopbackServer : IDisposable
    {
        private readonly BgoProtocol protocol;
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient client;
        private readonly BinaryReader reader;

        public LoopbackServer(BgoProtocol.ProtocolID id)
        {
            protocol = Game.ProtocolManager.GetProtocol(id);
            listener.Start();
            ProtocolManager manager = new ProtocolManager();
            manager.RegisterProtocol(protocol);
            manager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "s");
            client = listener.AcceptTcpClient();
            client.GetStream().ReadTimeout = 5000;
            reader = new BinaryReader(client.GetStream());
            ReadFrame();
        }

        // A frame: the protocol id, then the message.
        public byte[] ReadFrame()
        {
            return reader.ReadBytes((int)reader.ReadUInt32());
        }

        public void Dispose()
        {
            Game.ProtocolManager.RegisterProtocol(protocol);
            client.Dispose();
            listener.Stop();
        }
    }
}
