/*
 * Loads the default preset and checks its keyboard bindings, including the "SHIFT + J" alias and
 * that Jump has no joystick binding. It then moves Jump to Q, clearing first whatever binding Q
 * collides with.
 */
using UnityEngine;
using Xunit;

namespace Tests.Input
{
    public class InputBinderTests
    {
        [Fact]
        public void ThePresetMapsActionsToKeysAndARebindingTakesTheKeyFromTheOtherAction()
        {
            InputBinder binder = new InputBinder();
            binder.LoadPreset(BindingPreset.Default);

            KeyBinding jump = binder.TryGetBinding(InputDevice.Keyboard, Action.Jump) as KeyBinding;
            Assert.Equal(KeyCode.J, jump.Trigger);
            Assert.Equal("SHIFT + J", ((KeyBinding)binder.TryGetBinding(InputDevice.Keyboard, Action.CancelJump)).BindingAlias);
            Assert.Null(binder.TryGetBinding(InputDevice.Joystick, Action.Jump));

            KeyBinding jumpOnQ = new KeyBinding(Action.Jump, KeyCode.Q, KeyCode.None);
            binder.UnbindCollidingBindings(jumpOnQ);
            binder.UpdateInputBinding(jumpOnQ);

            // The lookup returns the very binding object that was passed in.
            Assert.Same(jumpOnQ, binder.TryGetBinding(InputDevice.KeyboardMouse, Action.Jump));
            // This null shows that Q was ToggleGuns' keyboard key and the rebinding took it.
            Assert.Null(binder.TryGetBinding(InputDevice.Keyboard, Action.ToggleGuns));
        }
    }
}
