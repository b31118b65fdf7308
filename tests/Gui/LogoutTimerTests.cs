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
            LoopbackServer server = new LoopbackServer(BgoProtocol.ProtocolID.Scene);
            try
            {
                LogoutTimer timer = new LogoutTimer();
                timer.Delay = 10f;
                timer.Show();
                EngineHost.RunFrame();

                float2 cancel = float2.FromV2(timer.Find<global::Gui.GuiButton>("cancel").Rect.center);
                Game.InputDispatcher.OnMouseDown(cancel, KeyCode.Mouse0);
                Game.InputDispatcher.OnMouseUp(cancel, KeyCode.Mouse0);

                byte[] frame = server.ReadFrame();
                Assert.Equal(BgoProtocol.ProtocolID.Scene, (BgoProtocol.ProtocolID)frame[0]);
                Assert.Equal((ushort)SceneProtocol.Request.StopDisconnect, new BgoProtocolReader(frame, 1, frame.Length - 1).ReadUInt16());
                Assert.False(timer.IsRendered);
            }
            finally
            {
                server.Dispose();
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
