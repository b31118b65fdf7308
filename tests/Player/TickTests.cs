/*
 * After Reset at 100.05, a new tick is reported between 100.09 and 100.11, with index 1001. A
 * further update at 100.12 stays in that tick.
 */
using Xunit;

namespace Tests.Player
{
    public class TickTests
    {
        [Fact]
        public void ResetDoesNotCountTheTimeBeforeIt()
        {
            Tick.Reset(100.05);
            Tick.Update(100.09);
            Assert.False(Tick.IsNewTick());

            Tick.Update(100.11);
            Assert.True(Tick.IsNewTick());
            Assert.Equal(1001, Tick.Current.Index);

            Tick.Update(100.12);
            Assert.False(Tick.IsNewTick());
        }
    }
}
