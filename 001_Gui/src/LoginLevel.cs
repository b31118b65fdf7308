using System;
using System.Collections.Generic;
using UnityEngine;

// First level of every run: connects to the game server named in the start arguments (as the
// launcher passes them: +gameServer, +session, +language). The server's SceneProtocol reply then
// picks the next level.
public class LoginLevel : GameLevel
{
    private const int DEFAULT_PORT = 27050;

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
        // The session's asset lookups (cutscenes wait for it) start from the asset map.
        if (!Unity5AssetHandling.AssetCatalogue.Instance.IsReady)
        {
            Unity5AssetHandling.AssetCatalogue.Instance.LoadAssetMap(string.Empty);
        }
    }

    // Connecting waits for Start: a disconnect reported within Initialize would load the next
    // level before Game.InstantiateLevel is done with this one.
    protected override void Start()
    {
        base.Start();
        Dictionary<string, string> arguments = ReadStartArguments(Environment.GetCommandLineArgs());
        string language;
        if (arguments.TryGetValue("+language", out language))
        {
            Game.Language = language;
        }
        FacadeFactory.GetInstance().SendMessage(Message.LocalizationReady);

        string server;
        string session;
        if (!arguments.TryGetValue("+gameServer", out server) || !arguments.TryGetValue("+session", out session))
        {
            Game.OnDisconnect("No game server given: start the client with +gameServer <host>[:port] +session <session>");
            return;
        }
        // The launcher passes the address alone; a port may follow it after a colon.
        int port;
        int colon = server.LastIndexOf(':');
        if (colon < 0 || !int.TryParse(server.Substring(colon + 1), out port))
        {
            port = DEFAULT_PORT;
            colon = server.Length;
        }
        string host = server.Substring(0, colon);

        // The chat's project and session as the launcher passes them; its server is the game
        // server's host unless +chatServer host[:port] names another.
        string value;
        Game.Me.ChatserverUrl = arguments.TryGetValue("+chatServer", out value) ? value : host;
        if (arguments.TryGetValue("+projectID", out value))
        {
            uint.TryParse(value, out Game.Me.ChatProjectID);
        }
        if (arguments.TryGetValue("+sessionID", out value))
        {
            Game.Me.ChatSessionId = value;
        }

        prompt = Gui.Tools.ParseMessage("%$bgo.cutscenes.loading_screen.loading%");
        Game.Funnel.ReportActivity(Activity.GameclientConnectsToServer);
        Game.ProtocolManager.Connect(host, port, session);
        if (Game.ProtocolManager.IsConnected)
        {
            Log.Add("Connected to " + host + ":" + port);
        }
    }

    // The protocols no other service registers; the server's first reply already needs SceneProtocol.
    // Game.Init registers them before it builds the services that keep a protocol (Me's Friends).
    public static void RegisterSessionProtocols()
    {
        BgoProtocol[] protocols =
        {
            new SceneProtocol(), new PlayerProtocol(), new GameProtocol(), new RoomProtocol(), new ShopProtocol(),
            new SettingProtocol(), new RankingProtocol(), new ArenaProtocol(), new NotificationProtocol(),
            new StoryProtocol(), new CommunityProtocol(), new FeedbackProtocol(), new SubscribeProtocol(),
            new WofProtocol(), new ZoneProtocol(), new DebugProtocol()
        };
        foreach (BgoProtocol protocol in protocols)
        {
            if (Game.ProtocolManager.GetProtocol(protocol.ID) == null)
            {
                Game.ProtocolManager.RegisterProtocol(protocol);
            }
        }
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
