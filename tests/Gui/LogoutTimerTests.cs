using System.IO;
using System.Net;
using System.Net.Sockets;
using Network;
using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class LogoutTimerTests
    {
        // The logout timer as the system buttons open it on the server's disconnect timer, inside
        // a level; a click on its cancel button, through the level's input, asks the server to stop
        // the disconnect and closes the timer.
        [Fact]
        public void CancellingTheLogoutTimerAsksTheServerToStopTheDisconnect()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("logout timer"));
            BgoProtocol scene = Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Scene);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ProtocolManager manager = new ProtocolManager();
            try
            {
                manager.RegisterProtocol(scene);
                manager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "s");
                using TcpClient server = listener.AcceptTcpClient();
                BinaryReader r = new BinaryReader(server.GetStream());
                server.GetStream().ReadTimeout = 5000;
                r.ReadBytes((int)r.ReadUInt32());
                LogoutTimer timer = new LogoutTimer();
                timer.Delay = 10f;
                timer.Show();
                EngineHost.RunFrame();

                float2 cancel = float2.FromV2(timer.Find<global::Gui.GuiButton>("cancel").Rect.center);
                Game.InputDispatcher.OnMouseDown(cancel, KeyCode.Mouse0);
                Game.InputDispatcher.OnMouseUp(cancel, KeyCode.Mouse0);

                byte[] frame = r.ReadBytes((int)r.ReadUInt32());
                Assert.Equal(BgoProtocol.ProtocolID.Scene, (BgoProtocol.ProtocolID)frame[0]);
                Assert.Equal((ushort)SceneProtocol.Request.StopDisconnect, new BgoProtocolReader(frame, 1, frame.Length - 1).ReadUInt16());
                Assert.False(timer.IsRendered);
            }
            finally
            {
                Game.ProtocolManager.RegisterProtocol(scene);
                listener.Stop();
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
