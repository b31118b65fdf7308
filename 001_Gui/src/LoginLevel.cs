using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First level of every run: connects to the game server named in the start arguments (as the
/// launcher passes them: +gameServer, +session, +language). The server's SceneProtocol reply then
/// picks the next level.
/// </summary>
public class LoginLevel : GameLevel
{
    private string prompt = string.Empty;

    public override GameLevelType LevelType
    {
        get { return GameLevelType.LoginLevel; }
    }

    protected override void AddLoadingScreenDependencies()
    {
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        base.Initialize(levelProfile);
        Game.Funnel.ReportActivity(Activity.GameclientStarted);

        Dictionary<string, string> arguments = ReadStartArguments(Environment.GetCommandLineArgs());
        string language;
        if (arguments.TryGetValue("+language", out language))
        {
            Game.Language = language;
        }

        string host;
        string session;
        if (!arguments.TryGetValue("+gameServer", out host) || !arguments.TryGetValue("+session", out session))
        {
            Game.OnDisconnect("No game server given: start the client with +gameServer <host> +session <session>");
            return;
        }

        prompt = Gui.Tools.ParseMessage("%$bgo.cutscenes.loading_screen.loading%");
        Game.Funnel.ReportActivity(Activity.GameclientConnectsToServer);
        Game.ProtocolManager.Connect(host, session);
    }

    // "+name value" pairs; a name without a value maps to an empty string.
    public static Dictionary<string, string> ReadStartArguments(string[] args)
    {
        Dictionary<string, string> arguments = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (!args[i].StartsWith("+"))
            {
                continue;
            }
            bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("+");
            arguments[args[i]] = hasValue ? args[i + 1] : string.Empty;
        }
        return arguments;
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        GUI.Label(new Rect(20f, Screen.height - 40f, Screen.width - 40f, 20f), prompt);
    }
}
