/*
 * A single test drives the group-jump drop-out window from click to network frame. It builds a
 * game with a disconnect level and opens a loopback server for the game protocol. It then marks
 * the party as in a group jump, shows the window and clicks its button, and checks the first frame
 * sent. The finally block restores the shared game state.
 */
using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class CancelGroupJumpWindowTests
    {
        // The drop-out window as a group jump registers it, inside a level; a click on its button,
        // through the level's input, asks the server to stop the group jump.
        [Fact]
        public void DroppingOutOfAGroupJumpAsksTheServerToStopIt()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("group jump"));
            LoopbackServer server = new LoopbackServer(BgoProtocol.ProtocolID.Game);
            GUICancelGroupJumpWindow window = new GUICancelGroupJumpWindow();
            try
            {
                Game.Me.Party.inGroupJump = true;
                Game.RegisterDialog(window);
                // One frame runs before the button's rect is read.
                EngineHost.RunFrame();

                float2 button = float2.FromV2(window.Find<global::Gui.GuiButton>().Rect.center);
                // A press and release at the same point form the click.
                Game.InputDispatcher.OnMouseDown(button, KeyCode.Mouse0);
                Game.InputDispatcher.OnMouseUp(button, KeyCode.Mouse0);

                byte[] frame = server.ReadFrame();
                Assert.Equal(BgoProtocol.ProtocolID.Game, (BgoProtocol.ProtocolID)frame[0]);
                // A frame starts with the protocol id byte, followed by the request id as a UInt16
                // read from offset 1.
                Assert.Equal((ushort)GameProtocol.Request.StopGroupJump, new BgoProtocolReader(frame, 1, frame.Length - 1).ReadUInt16());
            }
            finally
            {
                // Game.Me is shared state, so the flag is reset even when an assertion fails.
                Game.Me.Party.inGroupJump = false;
                window.Hide();
                server.Dispose();
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
