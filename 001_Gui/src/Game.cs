/*
 * Persistent singleton that owns the client's long-lived services and drives level changes. Create
 * builds one Game object that survives scene loads, and Init constructs its subsystems; the static
 * properties forward to that instance, so most of them throw when it is null. Each frame Update
 * and LateUpdate pump time sync and protocols unless a level is loading or the application is
 * quitting. LoadLevel stores a profile and loads its scene, and InstantiateLevel, called from the
 * new scene's entry point, builds the matching GameLevel from that profile.
 */
using System;
using Bigpoint.Core.Mvc.Messaging;
using Network;
using UnityEngine;
using Gui;
using Gui.Tooltips;


public class Game : MonoBehaviour
{
	// start: properties
    private static Game instance = null;
	private SectorTournament tournament;
	public static Game Instance
	{
		get{ return Game.instance; }
	}
	
	/// <summary>
	/// Unset on every InstantiateLevel and set again only for in-game levels.
	/// </summary>
	private static Flag isGameLevelStarted = new Flag();
	public static Flag IsGameLevelStarted { get { return isGameLevelStarted; } }
	public static GraphicsQuality GraphicsQuality { get; set; }
	
	public static bool IsLocaLoaded = false;
	
	public static PaymentInterface Payment
	{
		get{ return Game.instance.payment; } 
	}
	
	public static SectorTournament Tournament 
	{ 
		get{ return Game.instance.tournament; }
	}

	public static Funnel Funnel
	{ 
		get{ return Game.instance.funnel; }
	}
	
	public static GuiTicker Ticker
	{	
		get{ return Game.instance.ticker; }
	}
	
	public static EventShopCard EventShopCard { get; set; }
	
	public static BsgoLocalization Localization
	{
		get{ return Game.instance.localization; }
	}
	
	public static DelayedActions DelayedActions
	{
		get{ return Game.instance.delayedActions; }
	}
	
	/// <summary>
	/// Level-owned services come from GameLevel.Instance rather than from this object, so they
	/// change with the current level.
	/// </summary>
	public static GUIManager GUIManager
	{
		get{ return GameLevel.Instance.GUIManager; }
	}
	
	public static InputManager InputManager
	{
		get{ return GameLevel.Instance.InputManager; }
	}
	
	public static InputDispatcher InputDispatcher
	{   
		get{ return GameLevel.Instance.InputManager.InputDispatcher; }
	}
	
	public static GuiAdvancedTooltipManager TooltipManager
	{
		get
		{
		    // The only level accessor that tolerates a missing level.
		    return GameLevel.Instance == null ? null : GameLevel.Instance.TooltipManager;
		}
	}

	public static PopupTutorialTipManager PopupTipManager
	{
	    get { return PopupTutorialTipManager.Instance; }
	}

	public static ChatProtocol ChatProtocol
	{
		set{ Game.instance.chatProtocol = value; }
		get{ return Game.instance.chatProtocol; }
	}
	
	public static SpecialOfferManager SpecialOfferManager
	{
		get { return Game.instance._specialOfferManager; }
	}
	
	// payment
	private PaymentInterface payment;
	private SpecialOfferManager _specialOfferManager;
	
	private Funnel funnel;

	private GuiTicker ticker;
	
	// localization
	private BsgoLocalization localization;
	private DelayedActions delayedActions;
	
	// protocol
	private ChatProtocol chatProtocol = null;
	
	// localization
	private string language = "en";
	/// <summary>
	/// Setting the language reinitialises localization at once, so it needs Init to have run.
	/// </summary>
	public static string Language
	{
		get { return Game.instance.language; }
		set 
		{ 
			Game.instance.language = value;
			Game.Localization.InitLanguage(Game.instance.language);
		}
	}
	
	public static uint TournamentLeader { get; set; }

	/// <summary>
	/// Example: "sk" is mapped to "cs" and returned; "en" or a code outside the list, such as "ja",
	/// falls back to the player's own chat language.
	/// </summary>
	public static String ChatLanguage
	{
		get
		{
			String language = Game.instance.language;
			
			if (language == "sk")
			{
				language = "cs";
			}
			
			if (language == "en")
			{
				return Me.ChatLanguage;
			}
			
			String[] validLanguages = { "en", "de", "us", "ru", "fr", "it", "es", "pl", "tr", "nl", "hu", "cs", "da", "sv", "fi", "sk", "ro", "bg", "el", "pt", "br" };
			if (Array.IndexOf( validLanguages, language ) >= 0)
			{
				return language;
			}

			return Me.ChatLanguage;
		}
	}
	
    // revision
    private string revision = string.Empty;
	public static string Revision
	{
		get { return Game.instance.revision; }
	}
	
	// geo reigion
	private string geoRegion = string.Empty;
	public static string GeoRegion
	{
		get { return Game.instance.geoRegion; }
		set { Game.instance.geoRegion = value; }
	}

	// quitting game?
	private bool quitting = false;
	/// <summary>
	/// Also true when no instance exists, so callers treat a missing Game as shutting down.
	/// </summary>
	public static bool IsQuitting
	{
		get{ return Game.instance == null || Game.instance.quitting; }
	}

	// loading level now?
	private bool loadingLevel = false;
	public static bool IsLoadingLevel
	{
		get{ return Game.instance == null || Game.instance.loadingLevel; }
	}
	
	private bool justJumped = false;
	public static bool JustJumped 
	{
		get{ return Game.instance.justJumped; }
		set{ Game.instance.justJumped = value; }
	}
	
	// server revision
	private uint serverRevision;
	public static uint ServerRevision
	{
		get { return Game.instance.serverRevision; }
		set { Game.instance.serverRevision = value; }
	}

	public static ProtocolManager ProtocolManager
	{
		get
		{
			// Null-safe, unlike GetProtocolManager below, which reads the instance directly.
			if( Game.instance == null )
			{
				return null;
			}
			return Game.instance.protocolManager;
		}
	}
	
	public static ProtocolManager GetProtocolManager()
	{
		return Game.instance.protocolManager;
	}
	
	// get cur level profile
	private LevelProfile levelProfile = new LoginLevelProfile();
	
	public static Console Console
	{
		// Searches the current level's GUI manager on every call.
		get{ return GameLevel.Instance.GUIManager.Find<Console>(); }
	}

	public static Galaxy Galaxy
	{
		get { return Game.instance.galaxy; }
	}

	public static PlayerRegistry Players
	{
		get { return Game.instance.playerRegistry; }
	}
	
	public static GuildRegistry Guilds
	{
		get { return Game.instance.guildRegistry; }
	}
	
	public static ChatDataStorage ChatStorage
	{
		get { return Game.instance.chat; }
	}

	public static Me Me
	{
		get { return Game.instance != null ? Game.instance.me : null; }
	}

	public static TimeSync TimeSync
	{
		get { return Game.instance.timeSync; }
	}
	
	public static Catalogue Catalogue
	{
		get { return Game.instance.catalogue; }
	}

	private Me me; // that's me!
	private Galaxy galaxy;
	private Zones zones;
	private PlayerRegistry playerRegistry;
	private GuildRegistry guildRegistry;
	private Catalogue catalogue;
	private ProtocolManager protocolManager; // manages all the protocols
	private ChatDataStorage chat;
	private TimeSync timeSync;
	// end: properties
	
	// start: things
	public static void Create()
	{
		// A second call does nothing and keeps the existing instance and its state.
		if( Game.instance == null )
		{
			GameObject go = new GameObject( "Game" );
			
			Game.instance = go.AddComponent< Game >();
			// Keeps the Game object alive across scene loads.
			DontDestroyOnLoad( Game.instance );
			Game.instance.Init();
		}
	}
	
	void Init()
	{
		// Reads the build revision from a text asset; if the asset is missing, the as-cast yields
		// null and this line throws.
		this.revision = (Resources.Load( "revision" ) as TextAsset).text;
		
		this.localization = new BsgoLocalization();
		this.delayedActions = new DelayedActions();
		
		Game.isGameLevelStarted = new Flag();
		// Created before session protocol registration and before Galaxy, whose constructor
		// registers its own protocol with it.
		this.protocolManager = new ProtocolManager();
		LoginLevel.RegisterSessionProtocols();
		this.timeSync = new TimeSync();
		this.catalogue = new Catalogue();
		this.galaxy = new Galaxy();
		this.zones = new Zones();
		this.playerRegistry = new PlayerRegistry();
		this.guildRegistry = new GuildRegistry();
		this.me = new Me();	
		this.chat = new ChatDataStorage();
		
		this.ticker = new GuiTicker ();
		this.funnel = new Funnel();
		this.tournament = new SectorTournament();
		
		this.payment = this.gameObject.AddComponent<PaymentInterface>();
		this._specialOfferManager = new SpecialOfferManager();
		
		// Sent after all subsystems are constructed.
		FacadeFactory.GetInstance().SendMessage( Message.InitUi );
	}
    
	// update each frame
	void Update()
	{
		// Frozen while a level loads, so no protocol traffic is processed between LoadLevel and
		// InstantiateLevel.
		if( this.quitting || this.loadingLevel )
		{
			return;
		}
		
		this.timeSync.Update();
		this.protocolManager.Update();
		
		// The chat protocol exists only after CreateChat.
		if( this.chatProtocol != null )
		{
			this.chatProtocol.Update();
		}
	}
	
	// update each frame after the scene
	void LateUpdate()
	{
		if( this.quitting || this.loadingLevel )
		{
			return;
		}
		
		// update protocol messages if is protocol messages
		this.protocolManager.LateUpdate();
	}
	
	void OnApplicationQuit()
	{
		this.quitting = true;
		this.protocolManager.Disconnect( "OnApplicationQuit" );
		// Clearing the instance makes IsQuitting and IsLoadingLevel report true from here on.
		Game.instance = null;
	}
	
	void OnEnable()
	{
	}
	
	// end: things
	
	// start: game functions
	// load next level, only if game not quit and not in loading process
	public static void LoadLevel( LevelProfile levelProfile )
	{
		// IsQuitting is checked first and is true without an instance, so the loadingLevel read
		// never meets a null instance; a request made while another load runs is dropped.
		if( !Game.IsQuitting && !Game.instance.loadingLevel )
		{
			Game.instance.levelProfile = levelProfile;
			Game.instance.loadingLevel = true;
			Log.Add("LoadLevel " + levelProfile.SceneName);
			// While a cutscene plays, the scene load waits for its finish callback; loadingLevel
			// is already set, so updates stay frozen meanwhile.
			if(CutsceneManager.IsCutscenePlayed)
			{
				CutsceneManager.GetCurrentCutscene().AddOnFinishFunction( () =>
				                                                          {
					LoadScene( levelProfile.SceneName );
				});
			}
			else
			{
				LoadScene(levelProfile.SceneName);
			}
			
		}
	}
	
	private static void LoadScene(string sceneName)
	{
		// Notifies listeners before the scene is replaced.
		FacadeFactory.GetInstance().SendMessage( Message.LoadNewLevel);
		Application.LoadLevel( sceneName );
	}

	public static void InstantiateLevel()
	{
		// Clears the loading flag so Update and LateUpdate resume, and resets the started flag
		// before the new level is chosen.
		Game.instance.loadingLevel = false;
		Game.IsGameLevelStarted.Unset();
		
		// switch level profile and level instance
		GameLevel gameLevel = null;
		
		// The profile's runtime type picks the level component, added to a new GameObject named
		// after that type.
		if( Game.instance.levelProfile is AvatarLevelProfile )
		{
			gameLevel = Game.InstantiateScript< AvatarLevel >();
		}
		else if( Game.instance.levelProfile is LoginLevelProfile )
		{
			gameLevel = Game.InstantiateScript< LoginLevel >();
		}
		else if( Game.instance.levelProfile is RoomLevelProfile )
		{
			gameLevel = Game.InstantiateScript< RoomLevel >();
		}
		else if( Game.instance.levelProfile is SpaceLevelProfile )
		{
			gameLevel = Game.InstantiateScript< SpaceLevel >();
		}
		else if( Game.instance.levelProfile is StarterLevelProfile )
		{
			gameLevel = Game.InstantiateScript< StarterLevel >();
		}
		else if( Game.instance.levelProfile is TransLevelProfile )
		{
			gameLevel = Game.InstantiateScript< TransScene >();
		}
		else if( Game.instance.levelProfile is DisconnectLevelProfile )
		{
			gameLevel = Game.InstantiateScript< DisconnectLevel >();
		}
		
		// For in-game levels the started flag is tied to the level object and then set.
		if( gameLevel.IsIngameLevel )
		{
			Game.IsGameLevelStarted.Depend( gameLevel );
			Game.IsGameLevelStarted.Set();
		}

		// Initialization errors are logged, not rethrown; the profile is cleared only after a
		// successful Initialize, so a failed one stays stored.
		try {
			gameLevel.Initialize( Game.instance.levelProfile );
			Game.instance.levelProfile = null;
		}
		catch( Exception e ) {
			Debug.LogError("CRITICAL ERROR! Level was not initialized" );
			Debug.LogError( e.Message + e.StackTrace );
		}
	}
	
	public static void LoadNextScene(LevelProfile nextLevelProfile, TransSceneType transType)
	{
		// Loads a transition scene whose profile carries the real destination and the transition
		// type.
		TransLevelProfile transLevelProfile = new TransLevelProfile( nextLevelProfile, transType );
		Game.LoadLevel( transLevelProfile );
	}
	
	public static void OnDisconnect( string message )
	{
		if( !Game.IsQuitting )
		{
			// A ServerID of 0 is reported as a connection failure activity.
			if(Game.Me.ServerID == 0)
			{
				Funnel.ReportActivity(Activity.GameclientConnectionFailed);
			}
			// Cast to UnityEngine.Object so Unity's equality treats a destroyed level as null; a
			// disconnect level is requested only when none is present, and LoadLevel still drops
			// it if another load is running.
			if( ( UnityEngine.Object )DisconnectLevel.GetLevel() == null )
			{
				Game.LoadLevel( new DisconnectLevelProfile( message ) );
			}
		}
		else if( Game.instance != null )
		{
			// During shutdown, a disconnect with the instance still present is reported as a
			// logout.
			Funnel.ReportActivity( Activity.Logout );
		}
	}
	
	public static void CreateChat()
	{
		// Disconnects and drops any previous chat protocol before creating and initialising a new
		// one.
		if( ChatProtocol != null )
		{
			ChatProtocol.Disconnect();
			ChatProtocol = null;
		}
		
		ChatProtocol = new ChatProtocol();
		ChatProtocol.Initialize();
	}
	
	public static bool LevelConsoleCommand(string[] messages)
	{
		// Only the first element is forwarded; an empty array throws.
		return GameLevel.Instance.ConsoleCommand(messages[0]);
	}
	
	public static void DoLogoutEx( string Reason ) 
	{
		Game.ProtocolManager.Disconnect(  Reason );
	}
	
	public static void DoLogout() 
	{
		Game.ProtocolManager.Disconnect(  "Logout" );
	}
	
	// Gui Functions
	public static void QuitLogout() 
	{
		// Passes the quit mode to a JavaScript call; the two methods below differ only in that
		// mode.
		ExternalApi.CallJs( "quit", new object[] { @"home" } );
	}
	
	public static void QuitUpdate() 
	{
		ExternalApi.CallJs( "quit", new object[] { @"update" } );
	}
	
	public static void QuitDelete() 
	{
		ExternalApi.CallJs( "quit", new object[] { @"delete" } );
	}
	
	public static void RegisterDialog( IGUIPanel dialog, bool addListenerToFront = true )
	{
		Game.GUIManager.AddPanel( dialog );
		
		// By default the dialog goes to the front of the input listeners; pass false to append it
		// instead.
		if( addListenerToFront )
		{
			Game.InputDispatcher.AddListenerToFront( dialog );
		}
		else
		{
			Game.InputDispatcher.AddListener( dialog );
		}
	}
	
	public static void UnregisterDialog( IGUIPanel dialog )
	{
		Game.GUIManager.RemovePanel( dialog );
		Game.InputDispatcher.RemoveListener( dialog );
		
		// Also drops input focus when the removed dialog holds it.
		if( Game.InputDispatcher.Focused == dialog )
		{
			Game.InputDispatcher.Focused = null;
		}
	}

	public static void Reset()
	{
		// Freezes the old object's updates before dropping the reference, so the next Create
		// builds a fresh Game.
		Game.instance.loadingLevel = true;
		Game.instance = null;
	}

	public static void SetFullscreenFromBrowser()
	{
		Screen.fullScreen = true;
	}
	// End: Gui Functions
	
	// static functions
	public static T InstantiateScript< T >() where T : MonoBehaviour
	{
		return new GameObject( typeof( T ).Name ).AddComponent< T >();
	}
	// end: game functions
}
