using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

namespace Tests.Chat
{
    public class ChatKeyTests
    {
        // The chat behind the GUI mediator, as the levels add them. Its panel is not built here (its
        // buttons need the Fx/GUISound prefab and the layout's message area has no texture yet), so
        // the chat gets only its text field.
        [Fact]
        public void AKeyTypedIntoTheFocusedChatGoesToTheChatNotToItsHotKey()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("chat keys"));
            try
            {
                GUIChatNew chat = (GUIChatNew)RuntimeHelpers.GetUninitializedObject(typeof(GUIChatNew));
                GUITextBox field = new GUITextBox(null, string.Empty, null, Color.white, null);
                typeof(GUIChatNew).GetField("textBox", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chat, field);
                List<KeyCode> typed = new List<KeyCode>();
                field.Handler = (key, action) => typed.Add(key);
                Game.InputDispatcher.AddListener((GuiMediator)FacadeFactory.GetInstance().FetchView(GuiMediator.NAME));
                Game.InputDispatcher.AddListener(chat);

                chat.IsFocused = true;
                Assert.True(Game.InputDispatcher.OnKeyDown(KeyCode.O, Action.ToggleWindowLeaderboard));
                Assert.True(Game.InputDispatcher.OnKeyUp(KeyCode.O, Action.ToggleWindowLeaderboard));
                Assert.Equal(new[] { KeyCode.O }, typed);

                chat.IsFocused = false;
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
