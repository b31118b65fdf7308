// Counts down on the ticker to the start of the arena fight (Game.Me.Arena.TimeBegin).
public static class BeforeFightCountDown
{
    private static GuiTicker.IMessage countdown;

    public static void Start()
    {
        Stop();
        double secondsToBegin = (Game.Me.Arena.TimeBegin - Game.TimeSync.ServerDateTime).TotalSeconds;
        long beginTime = (long)(Game.TimeSync.ServerTime + secondsToBegin);
        countdown = Game.Ticker.AddPendingCountdown(Gui.BsgoLocalization.Get("%$bgo.arena.fight_begins_in%"), beginTime);
    }

    public static void Stop()
    {
        if (countdown != null)
        {
            countdown.Cancel();
            countdown = null;
        }
    }
}
