/*
 * Checks QWEASD's flight-key state. Each flight action sets a bit in Bitmask, from which the
 * direction vector and roll are derived. A change stays reported until Flush, and non-flight
 * actions are refused.
 */
using UnityEngine;
using Xunit;

namespace Tests.Player
{
    public class QWEASDTests
    {
        [Fact]
        public void FlightKeysMakeTheBitmaskOfTheRequest()
        {
            var keys = new QWEASD();

            Assert.True(keys.TryToggleAction(Action.RollLeft, true));
            Assert.True(keys.TryToggleAction(Action.TurnOrSlideRight, true));

            // Q is bit 0 and D bit 5.
            Assert.Equal(1 | 32, keys.Bitmask);
            // D alone gives x = 1 and y = 0, and Q alone gives a roll of 1.
            Assert.Equal(new Vector2(1f, 0f), keys.DeriveDirectionVectorFromPressedKeys());
            Assert.Equal(1f, keys.Roll);
        }

        [Fact]
        public void ChangeIsReportedUntilFlushed()
        {
            var keys = new QWEASD();
            keys.TryToggleAction(Action.SlopeForwardOrSlideUp, true);
            Assert.True(keys.InputChanged);

            keys.Flush();
            // Pressing an already pressed key after Flush changes nothing, so InputChanged stays
            // false.
            keys.TryToggleAction(Action.SlopeForwardOrSlideUp, true);
            Assert.False(keys.InputChanged);

            // Resetting releases the pressed key, which counts as a change.
            keys.ResetKeyStates();
            Assert.True(keys.InputChanged);
            Assert.False(keys.IsAnyKeyPressed());
        }

        [Fact]
        public void OtherActionsAreLeftToTheControls()
        {
            var keys = new QWEASD();

            // Boost is not a flight key: it is refused and the bitmask stays 0.
            Assert.False(keys.TryToggleAction(Action.Boost, true));
            Assert.Equal(0, keys.Bitmask);
        }
    }
}
