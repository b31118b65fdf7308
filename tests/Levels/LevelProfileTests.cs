using UnityEngine;
using Xunit;

namespace Tests.Levels
{
    public class LevelProfileTests
    {
        // The first level of a run is the login level; started without a game server in the
        // arguments it can only report the disconnect, whose profile leads to the disconnect level.
        [Fact]
        public void AStartWithoutGameServerGoesFromTheLoginLevelToTheDisconnectLevel()
        {
            Game.Create();
            Game.InstantiateLevel();
            Assert.IsType<LoginLevel>(GameLevel.Instance);
            Assert.False(GameLevel.Instance.IsIngameLevel);

            EngineHost.RunFrame();
            Game.InstantiateLevel();
            Assert.IsType<DisconnectLevel>(GameLevel.Instance);
            Assert.Equal(GameLevelType.DisconnectLevel, GameLevel.Instance.LevelType);
        }
    }
}
