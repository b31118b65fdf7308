/*
 * Initialize reads the reason from a DisconnectLevelProfile and logs it, and OnGUI draws it every
 * frame in a 400 by 80 box centred on the screen. The OK button under it quits the application.
 */
using UnityEngine;

// Shown after the connection is lost (Game.OnDisconnect): the reason and a button that leaves the
// game.
public class DisconnectLevel : GameLevel
{
    private string message = string.Empty;

    public override GameLevelType LevelType
    {
        get { return GameLevelType.DisconnectLevel; }
    }

    public static DisconnectLevel GetLevel()
    {
        return Instance as DisconnectLevel;
    }

    protected override void AddLoadingScreenDependencies()
    {
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        base.Initialize(levelProfile);
        // The cast throws if this level is started with any other profile type.
        DisconnectLevelProfile profile = (DisconnectLevelProfile)levelProfile;
        // A null message is stored as an empty string, so the label and the log line never get
        // null.
        message = profile.Message ?? string.Empty;
        Log.Add("Disconnected: " + message);
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        Rect area = new Rect(Screen.width / 2f - 200f, Screen.height / 2f - 40f, 400f, 80f);
        GUI.Label(new Rect(area.x, area.y, area.width, 40f), message);
        if (GUI.Button(new Rect(area.x + 150f, area.y + 50f, 100f, 30f), Gui.BsgoLocalization.Get("%$bgo.common.ok%")))
        {
            Application.Quit();
        }
    }
}
