using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class CharacterStatusWindowTests
    {
        private static void Click(global::Gui.GuiElementBase element)
        {
            float2 point = float2.FromV2(element.Rect.center);
            Game.InputDispatcher.OnMouseDown(point, KeyCode.Mouse0);
            Game.InputDispatcher.OnMouseUp(point, KeyCode.Mouse0);
        }

        // The character window as the room adds it, opened on the inventory: a click on the mail
        // tab's header shows the mail, and a click on the window's close button closes it.
        [Fact]
        public void TheCharacterWindowTakesClicksOnItsTabsAndControls()
        {
            Game.Create();
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("character window"));
            try
            {
                GUICharacterStatusWindow window = new GUICharacterStatusWindow(false);
                Game.GUIManager.AddPanel(window);
                Game.InputDispatcher.AddListener(window);
                window.OpenInventory();
                EngineHost.RunFrame();
                global::Gui.GuiTabs tabs = window.Find<global::Gui.GuiTabs>();

                Click(tabs.GetButton("%$bgo.character_status.mail%"));
                Assert.IsType<GuiMail>(tabs.GetSelectedContent());
                Click(window.Find<global::Gui.GuiButton>());
                Assert.False(window.IsRendered);
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
