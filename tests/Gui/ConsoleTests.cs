using UnityEngine;
using Xunit;

namespace Tests.Gui
{
    public class ConsoleTests
    {
        // The first word names the debug window, the rest are its arguments; a word that names no
        // window, or arguments the window refuses, run nothing.
        [Fact]
        public void ATypedLineShowsTheDebugWindowItNames()
        {
            Game.Create();
            // A level as Game.InstantiateLevel makes one, without taking the session's own profile.
            DisconnectLevel level = Game.InstantiateScript<DisconnectLevel>();
            level.Initialize(new DisconnectLevelProfile("console test"));
            try
            {
                Console console = Game.Console;

                Assert.True(console.Run("`debugbuttons"));
                Assert.NotNull(Object.FindObjectOfType<DebugButtons>());

                Assert.False(console.Run("DebugButtons maybe"));
                Assert.False(console.Run("nosuchwindow on"));
                Assert.True(console.Run("DebugButtons off"));
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
