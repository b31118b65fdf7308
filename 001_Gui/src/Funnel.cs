using System.Collections;

/// <summary>
/// Reports the player's steps through the game's start (connect, login, faction choice, ...) to
/// the tracking event stream.
/// </summary>
public class Funnel
{
    public void ReportActivity(Activity activity)
    {
        EventStream.Instance.Track(new Hashtable
        {
            {"type", "funnel"},
            {"activity", (int)activity},
            {"name", activity.ToString()}
        });
    }
}
