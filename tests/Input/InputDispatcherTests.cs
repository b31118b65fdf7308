/*
 * Checks the order in which an InputDispatcher asks listeners about a key and when it stops. Each
 * Listener writes its name into a shared list when asked about a key down and returns a fixed
 * answer. The test reads that list after each dispatch: once for normal order, once with a focused
 * listener, and once after the focused listener is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Input
{
    public class InputDispatcherTests
    {
        /// <summary>
        /// Takes only keyboard input and declines every other callback, so only OnKeyDown calls
        /// show up in the shared list.
        /// </summary>
        private class Listener : InputListener
        {
            private readonly string name;
            private readonly bool handles;
            private readonly List<string> asked;

            public Listener(string name, bool handles, List<string> asked)
            {
                this.name = name;
                this.handles = handles;
                this.asked = asked;
            }

            public bool HandleMouseInput { get { return false; } }
            public bool HandleKeyboardInput { get { return true; } }
            public bool HandleJoystickAxesInput { get { return false; } }

            public bool OnKeyDown(KeyCode keyboardKey, Action action)
            {
                asked.Add(name);
                return handles;
            }

            public bool OnKeyUp(KeyCode keyboardKey, Action action) { return false; }
            public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey) { return false; }
            public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey) { return false; }
            public void OnMouseMove(float2 mousePosition) { }
            public bool OnMouseScrollDown() { return false; }
            public bool OnMouseScrollUp() { return false; }
            public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted) { return false; }
        }

        [Fact]
        public void KeysGoFrontToBackUntilHandledAndTheFocusedListenerIsAskedFirst()
        {
            List<string> asked = new List<string>();
            InputDispatcher dispatcher = new InputDispatcher();
            Listener passing = new Listener("passing", false, asked);
            Listener handling = new Listener("handling", true, asked);
            Listener front = new Listener("front", false, asked);
            dispatcher.AddListener(passing);
            dispatcher.AddListener(handling);
            dispatcher.AddListenerToFront(front);

            Assert.True(dispatcher.OnKeyDown(KeyCode.J, Action.Jump));
            // The front listener is asked first even though it was added last. The passing
            // listener declines, so dispatch goes on to the handling listener, whose true answer
            // ends it and becomes the result.
            Assert.Equal(new[] { "front", "passing", "handling" }, asked);

            asked.Clear();
            dispatcher.Focused = handling;
            dispatcher.OnKeyDown(KeyCode.J, Action.Jump);
            // The focused listener is asked alone, and since it handles the key, nobody else is
            // asked.
            Assert.Equal(new[] { "handling" }, asked);

            asked.Clear();
            dispatcher.RemoveAllListeners(listener => listener == handling);
            // Removing the focused listener also clears the focus.
            Assert.Null(dispatcher.Focused);
            // With no listener left that handles the key, every remaining listener is asked in
            // order and the dispatch returns false.
            Assert.False(dispatcher.OnKeyDown(KeyCode.J, Action.Jump));
            Assert.Equal(new[] { "front", "passing" }, asked);
        }
    }
}
