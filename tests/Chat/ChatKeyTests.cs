using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Chat
{
    public class ChatKeyTests
    {
        // The chat behind the GUI mediator, as the levels add them: Return focuses its field, and
        // while it is focused a bound key is typed into it; once it loses focus the key is the hot
        // key again.
        [Fact]
        public void AKeyTypedIntoTheFocusedChatGoesToTheChatNotToItsHotKey()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("chat keys"));
            RecordingView leaderboard = new RecordingView(Message.ShowLeaderboards);
            FacadeFactory.GetInstance().AttachView(leaderboard);
            try
            {
                GUIChatNew chat = new GUIChatNew();
                Game.InputDispatcher.AddListener((GuiMediator)FacadeFactory.GetInstance().FetchView(GuiMediator.NAME));
                Game.InputDispatcher.AddListener(chat);

                Assert.True(Game.InputDispatcher.OnKeyDown(KeyCode.Return, Action.FocusChat));
                Game.InputDispatcher.OnKeyUp(KeyCode.Return, Action.FocusChat);
                Assert.True(chat.IsFocused);
                Assert.True(Game.InputDispatcher.OnKeyDown(KeyCode.O, Action.ToggleWindowLeaderboard));
                Assert.True(Game.InputDispatcher.OnKeyUp(KeyCode.O, Action.ToggleWindowLeaderboard));
                Assert.Empty(leaderboard.Received);
                Assert.True(chat.IsFocused);

                chat.IsFocused = false;
                Assert.Null(Game.InputDispatcher.Focused);
                Game.InputDispatcher.OnKeyDown(KeyCode.O, Action.ToggleWindowLeaderboard);
                Game.InputDispatcher.OnKeyUp(KeyCode.O, Action.ToggleWindowLeaderboard);
                Assert.Single(leaderboard.Received);
            }
            finally
            {
                FacadeFactory.GetInstance().DetachView(leaderboard.Name);
                Object.DestroyImmediate(level.gameObject);
            }
        }

        // Keys pressed in a level's frames: Return focuses the chat, and Escape, bound to the
        // options window before the chat's own unfocus, gives the focus back.
        [Fact]
        public void EscapeTakesTheFocusOffTheChat()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("chat escape"));
            try
            {
                GUIChatNew chat = new GUIChatNew();
                Game.InputDispatcher.AddListener(chat);

                Tests.Input.BoundKeyTests.Tap(KeyCode.Return);
                Assert.True(chat.IsFocused);
                Tests.Input.BoundKeyTests.Tap(KeyCode.Escape);
                Assert.False(chat.IsFocused);
                Assert.Null(Game.InputDispatcher.Focused);
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }

        // The settings reply at login, before any level has made the chat, gives the chat a level
        // makes later the saved prefix setting.
        [Fact]
        public void TheSavedPrefixSettingReachesTheChatALevelMakesLater()
        {
            Game.Create();
            GUIChatNew.ShowPrefix = false;
            BgoProtocolWriter saved = new BgoProtocolWriter();
            saved.Write((ushort)1);
            saved.Write((ushort)UserSetting.ChatShowPrefix);
            saved.Write(true);
            byte[] bytes = saved.GetBytes();
            TextWriter console = System.Console.Error;
            StringWriter errors = new StringWriter();
            System.Console.SetError(errors);
            try
            {
                new SettingProtocol().ParseMessage((ushort)SettingProtocol.Reply.Settings, new BgoProtocolReader(bytes, 0, bytes.Length));
            }
            finally
            {
                System.Console.SetError(console);
            }

            Assert.DoesNotContain("ChatMediator", errors.ToString());
            Assert.True(GUIChatNew.ShowPrefix);
        }
    }
}
