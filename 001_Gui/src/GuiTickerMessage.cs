/// <summary>
/// Carries ticker text and its lifetime in seconds, 900 (fifteen minutes) by default, for
/// GuiTicker.AddPendingMessage.
/// </summary>
public class GuiTickerMessage
{
    public const int STD_MSG_TIME_TO_LIVE = 900; // 15 * 60
    public GuiTickerMessage(string text, float timeToLive = STD_MSG_TIME_TO_LIVE)
    {
        Text = text;
        TimeToLive = timeToLive;
    }

    public string Text { get; private set; }

    public float TimeToLive { get; private set; }
}
