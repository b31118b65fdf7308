/*
 * Checks that keys reach their bound actions through an input dispatcher. The fullscreen key goes
 * through the GUI mediator to the screen and the saved setting, and a held modifier decides which
 * of two bindings a release reaches. Two tests build a level and drive keys through EngineHost
 * frames with Tap. One dispatches straight to an InputManager's dispatcher. The tests that read
 * bindings empty the binder's list first, so the fullscreen binding found is not one left by an
 * earlier test.
 */
using UnityEngine;
using Xunit;

namespace Tests.Input
{
    public class BoundKeyTests
    {
        // A new player's default binding of the fullscreen key, dispatched by a level's input
        // manager to the GUI mediator as the levels add it, switches the screen through the settings.
        [Fact]
        public void TheDefaultFullscreenKeyReachesTheScreenThroughTheGuiMediator()
        {
            Game.Create();
            // The protocol manager from Game.Create may already hold the settings protocol, so it
            // is registered only when absent.
            if (Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Setting) == null)
            {
                Game.ProtocolManager.RegisterProtocol(new SettingProtocol());
            }
            SettingsDataProvider settings = (SettingsDataProvider)FacadeFactory.GetInstance().FetchDataProvider(SettingsDataProvider.NAME);
            settings.InputBinder.InputBindings.Clear();
            InputManager input = new InputManager();
            input.UpdateInputs();
            input.InputDispatcher.AddListener((GuiMediator)FacadeFactory.GetInstance().FetchView(GuiMediator.NAME));

            // Read after UpdateInputs, so it is the binding the emptied binder ends up with; its
            // trigger and action are passed to the dispatcher as a key event would carry them.
            KeyBinding key = (KeyBinding)settings.InputBinder.TryGetBinding(InputDevice.Keyboard, Action.ToggleFullscreen);
            bool before = Screen.fullScreen;
            // Down and up must each be reported as handled by a listener.
            Assert.True(input.InputDispatcher.OnKeyDown(key.Trigger, key.Action));
            Assert.True(input.InputDispatcher.OnKeyUp(key.Trigger, key.Action));

            // The check compares with the state read before, so it holds whether the screen
            // started fullscreen or windowed.
            Assert.Equal(!before, Screen.fullScreen);
            Assert.Equal(!before, settings.CurrentSettings.Fullscreen);
        }

        // Keys pressed in a level's frames: Return alone, as when a chat line is sent, leaves the
        // screen and its saved setting; with Alt held it switches both.
        [Fact]
        public void OnlyAltReturnSwitchesTheScreen()
        {
            Game.Create();
            if (Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Setting) == null)
            {
                Game.ProtocolManager.RegisterProtocol(new SettingProtocol());
            }
            SettingsDataProvider settings = (SettingsDataProvider)FacadeFactory.GetInstance().FetchDataProvider(SettingsDataProvider.NAME);
            settings.InputBinder.InputBindings.Clear();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("keys"));
            try
            {
                Game.InputDispatcher.AddListener((GuiMediator)FacadeFactory.GetInstance().FetchView(GuiMediator.NAME));
                // Both starting values are kept, because the screen and the saved setting are
                // checked separately after each tap.
                bool screen = Screen.fullScreen, saved = settings.CurrentSettings.Fullscreen;

                Tap(KeyCode.Return);
                Assert.Equal(screen, Screen.fullScreen);
                Assert.Equal(saved, settings.CurrentSettings.Fullscreen);

                // Alt is pressed before the tap and released after it, so it is held in both of
                // the tap's frames.
                EngineHost.PressKey(KeyCode.LeftAlt);
                Tap(KeyCode.Return);
                EngineHost.ReleaseKey(KeyCode.LeftAlt);
                Assert.Equal(!screen, Screen.fullScreen);
                Assert.Equal(!screen, settings.CurrentSettings.Fullscreen);
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }

        // Releasing Shift+J in a level's frames reaches only the cancel binding, not plain J's jump.
        [Fact]
        public void AHeldModifierKeepsTheKeysReleaseFromThePlainBinding()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("modifier keys"));
            global::Gui.GuiPanel panel = new global::Gui.GuiPanel();
            System.Collections.Generic.List<Action> released = new System.Collections.Generic.List<Action>();
            // Each hot key records its action when it fires, so the list shows which bindings
            // fired and in what order.
            panel.RegisterHotKey(Action.Jump, delegate { released.Add(Action.Jump); });
            panel.RegisterHotKey(Action.CancelJump, delegate { released.Add(Action.CancelJump); });
            try
            {
                Game.InputDispatcher.AddListener(panel);
                EngineHost.PressKey(KeyCode.LeftShift);
                Tap(KeyCode.J);
                EngineHost.ReleaseKey(KeyCode.LeftShift);
                // A list of exactly one CancelJump shows that Jump never fired and CancelJump
                // fired once.
                Assert.Equal(new[] { Action.CancelJump }, released);
            }
            finally
            {
                panel.UnregisterHotKey(Action.Jump);
                panel.UnregisterHotKey(Action.CancelJump);
                Object.DestroyImmediate(level.gameObject);
            }
        }

        /// <summary>
        /// The press and the release each get their own frame, so the level's input sees the key go
        /// down and then come up.
        /// </summary>
        internal static void Tap(KeyCode key)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrame();
            EngineHost.ReleaseKey(key);
            EngineHost.RunFrame();
        }
    }
}
