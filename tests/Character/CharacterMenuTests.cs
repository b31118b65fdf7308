using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Character
{
    public class CharacterMenuTests
    {
        // The menu as the character scene holds it: its fields set as the scene sets them.
        private static Button Field(CharacterMenu menu, string name, Type type)
        {
            Component component = new GameObject(name).AddComponent(type);
            typeof(CharacterMenu).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, component);
            return component as Button;
        }

        // The deletion button hides the menu (CharacterMediator) and runs the registered action,
        // which builds the deletion dialog's mediator; the dialog itself is an engine asset
        // (prefab) this build does not have, so building it is where the action stops.
        [Fact]
        public void TheDeletionButtonReachesTheDeletionAction()
        {
            Game.Create();
            CharacterMenu menu = new GameObject("CharacterMenu").AddComponent<CharacterMenu>();
            Field(menu, "nameLabel", typeof(Text));
            Field(menu, "factionLabel", typeof(Text));
            Field(menu, "levelLabel", typeof(Text));
            Field(menu, "portrait", typeof(RawImage));
            Field(menu, "avatarChangeButton", typeof(Button));
            Button deletion = Field(menu, "deletionButton", typeof(Button));
            Field(menu, "backButton", typeof(Button));
            EngineHost.RunFrame();

            TextWriter console = System.Console.Error;
            StringWriter errors = new StringWriter();
            System.Console.SetError(errors);
            try
            {
                deletion.onClick.Invoke();
            }
            finally
            {
                System.Console.SetError(console);
                UnityEngine.Object.Destroy(menu.gameObject);
            }

            Assert.False(menu.gameObject.activeSelf);
            Assert.Contains("CharacterDeletionRequestAction failed on RequestCharacterDeletion", errors.ToString());
            Assert.Contains("CharacterDeletionMediator..ctor", errors.ToString());
        }
    }
}
