using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests.Levels
{
    // The client and the game server stand-in in one process: the client connects as its login
    // level does, and the levels the server orders are loaded from scenes as the host holds them.
    public class RoomLevelTests
    {
        private static void Pump(Func<bool> done)
        {
            DateTime deadline = DateTime.UtcNow + TimeSpan.FromSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                EngineHost.RunFrame();
                Thread.Sleep(15);
            }
        }

        // A new player takes a side in the starter level, as its faction window does; the server
        // then orders his station's room, which loads its scene, builds its windows and enters.
        // There the pilot log opens as in space.
        [Fact]
        public void AfterTheFactionChoiceTheRoomLevelLoadsAndEnters()
        {
            foreach (string scene in new[] { "StarterScene", "RoomScene", "TransScene" })
            {
                EngineHost.RegisterScene(scene, () =>
                {
                    new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                    new GameObject("EntryPoint").AddComponent<EntryPoint>();
                });
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => new GameServer.Connection(listener.AcceptTcpClient(), new GameServer.World(), 1).Run()) { IsBackground = true }.Start();
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(TextWriter.Synchronized(output));
            Game.Create();
            RecordingView view = new RecordingView(Message.LevelLoaded);
            FacadeFactory.GetInstance().AttachView(view);
            try
            {
                Game.ProtocolManager.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "room");
                Pump(() => GameLevel.Instance is StarterLevel);

                PlayerProtocol.GetProtocol().SelectFaction(Faction.Colonial);
                Pump(() => view.Received.Exists(m => m.Data is RoomLevel));

                Pump(() => output.ToString().Contains("entered the station room"));
                Assert.Equal(Faction.Colonial, Game.Me.Faction);

                // The pilot log, from its key as in space, names the player's ship.
                Pump(() => Game.Me.ActiveShip != null && Game.Me.ActiveShip.IsLoaded);
                Tests.Input.BoundKeyTests.Tap(KeyCode.L);
                PlayerInfo pilotLog = ((global::Gui.GuiPanel)Game.GUIManager.Find<GUICharacterStatusWindow>().Find<global::Gui.GuiTabs>().GetSelectedContent()).Find<PlayerInfo>();
                Assert.NotEmpty(Game.Me.ActiveShip.GUICard.Name);
                Assert.EndsWith(" " + Game.Me.ActiveShip.GUICard.Name, pilotLog.Find<global::Gui.GuiLabel>("shipTypeLabel").Text);
            }
            finally
            {
                FacadeFactory.GetInstance().DetachView(view.Name);
                Game.ProtocolManager.Disconnect("test over");
                EngineHost.RunFrame();
                System.Console.SetOut(console);
                listener.Stop();
                // The next test starts a new session: no level profile, shop or level of this one.
                ((ShopDataProvider)FacadeFactory.GetInstance().FetchDataProvider(ShopDataProvider.NAME)).Shop._Clear();
                UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<Game>().gameObject);
            }
        }
    }
}
