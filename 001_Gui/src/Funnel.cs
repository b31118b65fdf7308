using System.Collections;

// Reports the player's steps through the game's start (connect, login, faction choice, ...) to
// the tracking event stream.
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
