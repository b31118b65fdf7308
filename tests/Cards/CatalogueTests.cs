/*
 * Checks that missing catalogue cards are requested over the wire and then filled by the server's
 * reply. Cards fetched from Game.Catalogue queue requests, and CatalogueProtocol.UpdateMessage
 * writes them as one framed message over a loopback TCP connection. The test reads that frame back
 * from the accepted socket and feeds a hand-built Card reply straight to ParseMessage. For the
 * test the protocol is registered with a private ProtocolManager, and afterwards it is registered
 * again with Game.ProtocolManager.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Network;
using Xunit;

namespace Tests.Cards
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so tests sharing Game's state do
    /// not overlap.
    /// </summary>
    [Collection("Cards")]
    public class CatalogueTests
    {
        /// <summary>
        /// A frame is a 32-bit length, then that many bytes: the protocol id byte and the payload.
        /// The returned reader spans only the payload, so every frame must hold at least the id
        /// byte.
        /// </summary>
        private static BgoProtocolReader ReadFrame(NetworkStream stream, out BgoProtocol.ProtocolID id)
        {
            BinaryReader r = new BinaryReader(stream);
            int length = (int)r.ReadUInt32();
            byte[] frame = r.ReadBytes(length);
            id = (BgoProtocol.ProtocolID)frame[0];
            return new BgoProtocolReader(frame, 1, length - 1);
        }

        // A card asked for twice is the same unloaded card and one request; the server's reply
        // fills it and sets IsLoaded.
        [Fact]
        public void AMissingCardIsRequestedOnceAndLoadedByTheReply()
        {
            Game.Create();
            Catalogue catalogue = Game.Catalogue;
            CatalogueProtocol protocol = (CatalogueProtocol)Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Catalogue);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ProtocolManager manager = new ProtocolManager();
            try
            {
                manager.RegisterProtocol(protocol);
                // Requests other code left pending go out (and are dropped) before the connection.
                protocol.UpdateMessage();
                // Port 0 let the OS choose a free port, which the listener's bound endpoint
                // reports.
                manager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "s");
                using TcpClient server = listener.AcceptTcpClient();
                NetworkStream stream = server.GetStream();
                stream.ReadTimeout = 5000;
                BgoProtocol.ProtocolID id;
                // The connection's first frame is read and ignored, so the next read starts at the
                // catalogue request.
                ReadFrame(stream, out id);

                Card title = catalogue.FetchCard(900001u, CardView.Title);
                // The second fetch of the same GUID and view returns the cached card and queues
                // nothing new.
                Assert.Same(title, catalogue.FetchCard(900001u, CardView.Title));
                Card gui = catalogue.FetchCard(900001u, CardView.GUI);
                Assert.IsType<TitleCard>(title);
                Assert.IsType<GUICard>(gui);
                Assert.False((bool)title.IsLoaded);

                protocol.UpdateMessage();
                BgoProtocolReader request = ReadFrame(stream, out id);
                Assert.Equal(BgoProtocol.ProtocolID.Catalogue, id);
                Assert.Equal((ushort)CatalogueProtocol.Request.Card, request.ReadUInt16());
                // Title was fetched twice but is asked for once, so the count is 2.
                Assert.Equal(2, request.ReadUInt16());
                HashSet<string> asked = new HashSet<string>();
                for (int i = 0; i < 2; i++)
                {
                    // The two entries may arrive in either order, so they are compared as a set of
                    // strings such as "900001/Title".
                    asked.Add(request.ReadUInt32() + "/" + (CardView)request.ReadUInt16());
                }
                Assert.Equal(new HashSet<string> { "900001/Title", "900001/GUI" }, asked);

                BgoProtocolWriter reply = new BgoProtocolWriter();
                reply.Write(900001u);
                reply.Write((ushort)CardView.Title);
                reply.Write("Commander");
                protocol.ParseMessage((ushort)CatalogueProtocol.Reply.Card, new BgoProtocolReader(reply.GetBytes(), 0, reply.GetBytes().Length));

                Assert.True((bool)title.IsLoaded);
                Assert.Equal("Commander", ((TitleCard)title).Name);
                // Only the GUID and view pair that the reply names is filled, so the GUI card of
                // the same GUID still waits.
                Assert.False((bool)gui.IsLoaded);
                Assert.Same(title, catalogue.FetchCard(900001u, CardView.Title));
            }
            finally
            {
                Game.ProtocolManager.RegisterProtocol(protocol);
                listener.Stop();
            }
        }
    }
}
