using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.Chat
{
    // Two players' ChatProtocols against the chat server stand-in, as the client's chat panel and
    // slash commands drive them. Both write into the one Game.ChatStorage.
    public class ChatProtocolTests
    {
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(10);

        [Fact]
        public void TwoPlayersSeeEachOthersRoomLinesAndWhispers()
        {
            StartChatServer();
            Game.Me.Faction = Faction.Colonial;
            ChatProtocol alice = Connect("Alice", 11);
            ChatProtocol bob = Connect("Bob", 12);
            try
            {
                Pump(() => RoomCount(alice) == 6 && RoomCount(bob) == 6, alice, bob);

                alice.SendText("meet @ 10% past", global::Chat.ChannelName.SystemLocal);
                bob.SendText("on my way", global::Chat.ChannelName.SystemLocal);
                // Each line reaches both players, the sender's own chat included.
                Pump(() => Lines("Alice", "meet @ 10% past") == 2 && Lines("Bob", "on my way") == 2, alice, bob);

                alice.SendTextWhisper("bob", "psst", global::Chat.ChannelName.OpenLocal);
                Pump(() => bob.lastUserWhispered == "Alice", alice, bob);
                Assert.Contains(Messages(), m => m.text == "psst" && m is ChatDataStorage.ExtendedTextMessage e && e.suffix.EndsWith("|Bob|"));

                string notExists = global::Gui.BsgoLocalization.Get("%$bgo.etc.user_not_exists%");
                int before = Count(m => m.text == notExists);
                alice.SendTextWhisper("Nobody", "hello?", global::Chat.ChannelName.OpenLocal);
                Pump(() => Count(m => m.text == notExists) > before, alice, bob);
            }
            finally
            {
                alice.Disconnect();
                bob.Disconnect();
            }
        }

        // A new player's chat logs in before he has a side, so without his side's fleet rooms; the
        // side the server then sends logs the chat in again, now with them.
        [Fact]
        public void ASideChosenAfterTheChatLoggedInLogsItInAgainWithThatSidesRooms()
        {
            StartChatServer();
            Game.Me.Faction = Faction.Neutral;
            Game.Me.Name = "Recruit";
            Game.Me.ServerID = 1001;
            Game.CreateChat();
            Game.ChatProtocol.Connect(Game.Me.Name, Game.Me.ServerID);
            ChatProtocol before = Game.ChatProtocol;
            Pump(() => RoomCount(before) == 4, before);

            new PlayerProtocol().ParseMessage((ushort)PlayerProtocol.Reply.Faction, new BgoProtocolReader(new[] { (byte)Faction.Colonial }, 0, 1));
            Assert.NotSame(before, Game.ChatProtocol);
            Pump(() => RoomCount(Game.ChatProtocol) == 6, Game.ChatProtocol);
            Game.ChatProtocol.Disconnect();
            Game.ChatProtocol = null;
        }

        // The stand-in on a free port, and the chat settings the login level takes from the start
        // arguments pointing at it.
        private static void StartChatServer()
        {
            Game.Create();
            if (CommunityProtocol.GetProtocol() == null)
            {
                // The chat's login is reported to the game server; unconnected, the report is dropped.
                Game.ProtocolManager.RegisterProtocol(new CommunityProtocol());
            }
            GameServer.ChatServer server = new GameServer.ChatServer(0);
            server.Start();
            Game.Me.ChatserverUrl = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
            Game.Me.ChatProjectID = 547;
            Game.Me.ChatSessionId = "1";
        }

        private static ChatProtocol Connect(string name, uint id)
        {
            ChatProtocol chat = new ChatProtocol();
            chat.Initialize();
            chat.Connect(name, id);
            Assert.True(chat.IsConnected);
            return chat;
        }

        // The room ids ChatProtocol keeps from the server's room lists (system, open and fleet).
        private static int RoomCount(ChatProtocol chat)
        {
            FieldInfo rooms = typeof(ChatProtocol).GetField("id", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((IDictionary)rooms.GetValue(chat)).Count;
        }

        private static int Lines(string who, string text)
        {
            return Count(m => m is ChatDataStorage.TextMessage t && t.name == who && m.text == text);
        }

        private static List<ChatDataStorage.Message> Messages()
        {
            List<ChatDataStorage.Message> messages = new List<ChatDataStorage.Message>();
            ChatDataStorage.Log log = Game.ChatStorage.Local;
            for (int i = 0; i < log.Count; i++)
            {
                messages.Add(log[i]);
            }
            return messages;
        }

        private static int Count(Predicate<ChatDataStorage.Message> match)
        {
            return Messages().FindAll(match).Count;
        }

        private static void Pump(Func<bool> done, params ChatProtocol[] chats)
        {
            DateTime deadline = DateTime.UtcNow + Limit;
            while (!done())
            {
                Assert.True(DateTime.UtcNow < deadline, "the chat did not answer within " + Limit.TotalSeconds + "s");
                foreach (ChatProtocol chat in chats)
                {
                    chat.Update();
                }
                Thread.Sleep(10);
            }
        }
    }
}
