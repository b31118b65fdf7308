/*
 * Runs a space sector level, from profile data through loading to per-frame simulation. Initialize
 * reads the server id, sector card guid, location and zone guid from the profile, builds the
 * backdrop from the sector card and builds the HUD panels, registering them with the GUI manager,
 * the input dispatcher and the combat GUI. It then starts the Preload coroutine. Preload hides the
 * cameras and input and waits for object cards, for a player ship handed in through SetPlayerShip,
 * and for its skin. Update does nothing beyond the base class until SetTimeOrigin is called, and
 * then moves each registered object on sector time. FakeCounter keeps the loading bar moving while
 * Preload waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gui;

/// <summary>
/// Location checks are nested: a teaser counts as a tutorial mission, and a tutorial mission counts
/// as story, so tests on IsStory also catch both of the others.
/// </summary>
public class SpaceLevel : GameLevel
{
	/// <summary>
	/// Created in Initialize. AddLoadingScreenDependencies ties the level's started state to it, so
	/// the loading screen covers the whole Preload run.
	/// </summary>
	private SpaceLevelPreloaderScript spaceLevelPreloaderScript;
#region Serializable Fields
	/// <remarks>
	/// cardGuid is serialized in order to support instant enter zone, via "Create Level Prefab" invoked from "Scene Loader" window.
	/// It's not planned to support instant enter mission, since all missions are welcomed via chests on global sectors.
	/// </remarks>
	protected uint cardGuid;
#endregion

	#region Non-Serializable Fields
	/// <summary>
	/// Set only by SetTimeOrigin. Until then Update returns right after base.Update, so neither
	/// Tick nor the object registry advances before time sync has started.
	/// </summary>
	private bool isTimeInit;
	private long timeOrigin;
	/// <summary>
	/// Latch that makes the fly-too-far notification appear once per trip outside the sector
	/// bounds. Update clears it once the player is back inside.
	/// </summary>
	private bool isEmptySpaceMessageShown;

	public SectorSFX sectorSfx;

	private GUISpeedControl guiSpeedControl;
	public ShipControlsBase ShipControls;
	
	/// <summary>
	/// Stays uint.MaxValue until Initialize copies the profile's id. That value is neither of the
	/// two home ids, so IsHomeSector reads false before initialization.
	/// </summary>
	private uint serverId = uint.MaxValue;
	private readonly ObjectRegistry objectRegistry = new ObjectRegistry();
	private readonly SpacePositionRegistry positionRegistry = new SpacePositionRegistry();
	/// <summary>
	/// Written by SetPlayerShip and polled by Preload, which cannot finish until this is non-null
	/// and loaded. actualPlayerShip below is stored and returned separately and does not drive
	/// controls.
	/// </summary>
	private PlayerShip playerShip;
	private PlayerShip actualPlayerShip;
	private readonly BurstPool burstPool = new BurstPool();
	private readonly HashSet<SpaceObject> paintedTargets = new HashSet<SpaceObject>();
	private IncomingMissiles incomingMissiles;
	private ShipEngineTuner shipEngineTuner;
	private GameLocation location;
	private SpaceCameraBase spaceCamera;
	private float createGuiTime;
	private float createEnviromentTime;
	private ShipRoleSpecificsFactory shipRoleSpecificsFactory;
	private GUISlotManager guiSlotManager;
	/// <summary>
	/// Guard for SetupShipSpecificControls. Camera behaviour, controls and special HUD are built
	/// for the first ship passed to SetPlayerShip only. Later calls replace playerShip but keep the
	/// controls built for the first one.
	/// </summary>
	private bool ownPlayerShipSpawned;
	#endregion
	
	public GUISpeedControl GUISpeedControl
	{
		get { return guiSpeedControl; }
	}
	
	public override GameLevelType LevelType
	{
		get { return GameLevelType.SpaceLevel; }
	}

	public uint ZoneGuid { get; private set; }
	
	public override bool IsIngameLevel
	{
		get { return true; }
	}

	public static SpaceLevel GetLevel()
	{
		return GameLevel.Instance as SpaceLevel;
	}
	
	public override float NearClipPlane
	{
		get { return 3.0f; }
	}

	public override float FarClipPlane
	{
		get { return 50000f; }
	}
	
	public uint ServerID
	{
		get { return serverId; }
	}

	public long TimeOrigin
	{
		get { return timeOrigin; }
	}

	/// <summary>
	/// Not cached: each access fetches the card from the catalogue again, so the many Card reads in
	/// CreateEnvironment each repeat that lookup.
	/// </summary>
	public SectorCard Card
	{
		get
		{
			return (SectorCard)Game.Catalogue.FetchCard(cardGuid, CardView.Sector);
		}
	}
	
	public bool IsGlobal
	{
		get { return Location == GameLocation.Space; }
	}
	
	public bool IsTeaser
	{
		get { return Location == GameLocation.Teaser; }
	}

	public bool IsTutorialMission
	{
		get { return IsTeaser || Location == GameLocation.Tutorial; }
	}

	public bool IsStory
	{
		get { return IsTutorialMission || Location == GameLocation.Story; }
	}
	
	public bool IsBattlespace
	{
		get { return Location == GameLocation.BattleSpace; }
	}
	
	/// <summary>
	/// True only in a Zone location whose zone card is already loaded and carries the FfaScoring
	/// plugin. While that card is still loading it reads false, so the answer can change later in
	/// the level.
	/// </summary>
	public bool IsTournament
	{
		get
		{
			if (Location == GameLocation.Zone)
			{
				ZoneCard zoneCard = (ZoneCard)Game.Catalogue.FetchCard(ZoneGuid, CardView.Zone);
				if ((bool)zoneCard.IsLoaded)
				{
					return zoneCard.HasPlugin(ZonePlugin.FfaScoring);
				}
			}
			return false;
		}
	}

	public bool IsArena
	{
		get { return Location == GameLocation.Arena; }
	}

	public bool Docking
	{
		get;
		set;
	}

	public SpaceObject DockTarget
	{
		get;
		set;
	}

	public PlayerShip PlayerShip
	{
		get { return playerShip; }
	}

	public PlayerShip PlayerActualShip
	{
		get { return actualPlayerShip; }
	}

    public bool HavePlayerShip
    {
        get { return playerShip != null; }
    }
	
	/// <summary>
	/// Falls back to the origin when no ship is set. The origin lies inside the
	/// PlayerIsInEmptySpace bounds, and target distance is then measured from it.
	/// </summary>
	public Vector3 GetPlayerPosition()
	{
		return playerShip != null ? playerShip.Position : Vector3.zero;
	}

	public GameLocation Location
	{
		get { return location; }
	}

	public SpaceCameraBase SpaceCamera
	{
		get { return spaceCamera; }
	}

	public HashSet<SpaceObject> PaintedTargets
	{
		get { return paintedTargets; }
	}

	public IncomingMissiles IncomingMissiles
	{
		get { return incomingMissiles; }
	}

	public BurstPool BurstPool
	{
		get { return burstPool; }
	}

	public ShipEngineTuner ShipEngineTuner
	{
		get { return shipEngineTuner; }
	}
	
	public ShipRoleSpecificsFactory ShipRoleSpecificsFactory
	{
		get { return shipRoleSpecificsFactory; }
	}

	public GUISlotManager GUISlotManager
	{
		get { return guiSlotManager; }
	}

	public ObjectRegistry GetObjectRegistry()
	{
		return objectRegistry;
	}
	
	public SpacePositionRegistry GetSpacePositionRegistry()
	{
		return positionRegistry;
	}

	public PlayerShip GetPlayerShip()
	{
		return playerShip;
	}

	/// <summary>
	/// Only the first call builds ship-specific camera, controls and HUD (see
	/// ownPlayerShipSpawned). Setting this non-null also releases the first wait loop in Preload.
	/// </summary>
	public void SetPlayerShip(PlayerShip playerShip)
	{
		this.playerShip = playerShip;
		SetupShipSpecificControls();
	}

	/// <summary>
	/// Removing before adding leaves the camera registered once, even when it was already
	/// listening.
	/// </summary>
	public void InjectCamera(SpaceCameraBase spaceCamera)
	{
		this.spaceCamera = spaceCamera;
		Game.InputDispatcher.RemoveListener(spaceCamera);
		Game.InputDispatcher.AddListener(spaceCamera);
	}

	public PlayerShip GetActualPlayerShip()
	{
		return actualPlayerShip;
	}

	public void SetActualPlayerShip(PlayerShip actualPlayerShip)
	{
		this.actualPlayerShip = actualPlayerShip;
	}
	
	/// <summary>
	/// Must run before Update does any simulation. Tick is reset to the current sector time so that
	/// the first Update after this does not treat the elapsed time as a backlog of ticks.
	/// </summary>
	public void SetTimeOrigin(long timeOrigin)
	{
		this.timeOrigin = timeOrigin;
		isTimeInit = true;
		Tick.Reset(Game.TimeSync.SectorTime);
		Game.TimeSync.StartSync();
	}

	public SpaceObject GetPlayerTarget()
	{
		return Game.Me.CurrentTarget;
	}
	
	public void GetSectorSize(out float width, out float length)
	{
		width = Card.Width;
		length = Card.Length;
	}
	
	public float2 GetSectorSize()
	{
		return new float2(Card.Width, Card.Length);
	}

	/// <summary>
	/// Components are ordered width, length, height, so y holds the length here, unlike in the
	/// planar float2 overload where y is also length but z is absent.
	/// </summary>
	public Vector3 GetSectorSizeV3
	{
		get { return new Vector3(Card.Width, Card.Length, Card.Height); }
	}
	
	/// <summary>
	/// Exactly two fixed server ids count as home sectors. Preload uses this to decide on the
	/// undock popup tip.
	/// </summary>
	public bool IsHomeSector
	{
		get { return serverId == 0u || serverId == 6u; }
	}
	
	/// <summary>
	/// The level's started state depends on the preloader script, which is created in Initialize
	/// before this dependency matters.
	/// </summary>
	protected override void AddLoadingScreenDependencies()
	{
		IsStarted.Depend(spaceLevelPreloaderScript);
	}

	/// <summary>
	/// levelProfile must be a SpaceLevelProfile. Its fields are copied before CreateEnvironment and
	/// CreateGUI because both read Card and Location, which depend on cardGuid and location.
	/// </summary>
	public override void Initialize(LevelProfile levelProfile)
	{
		base.Initialize(levelProfile);

        cameraSwitcher = new CameraSwitcher(Camera.main, new[] { "BgCamera", "OverlayCamera" });
		
		SpaceLevelProfile spaceLevelProfile = levelProfile as SpaceLevelProfile;
		serverId = spaceLevelProfile.ServerId;
		cardGuid = spaceLevelProfile.CardGuid;
		location = spaceLevelProfile.Location;
		ZoneGuid = spaceLevelProfile.ZoneGuid;

		// Starts Preload as a coroutine. It runs across later frames, after the rest of Initialize
		// has built the environment and GUI.
		spaceLevelPreloaderScript = SpaceLevelPreloaderScript.Run(Preload);
		spaceLevelPreloaderScript.TransSceneType = spaceLevelProfile.TransSceneType;

		Game.InstantiateScript<FXManager>();

		GameProtocol.GetProtocol().SetEnabled(true);

		incomingMissiles = new IncomingMissiles();

		ShopDataProvider shopDataProvider =
			(ShopDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ShopDataProvider");
		shop = shopDataProvider.Shop;
		shop.RequestItems();
		
		CreateEnvironment();
		CreateGUI();

		// The GUI stays hidden until Preload finishes and turns rendering back on.
		Game.GUIManager.IsRendered = false;
		shipEngineTuner = (Resources.Load("Tuners/ShipEngineTuner") as GameObject).GetComponent<ShipEngineTuner>();

		SceneProtocol.GetProtocol().NotifySceneLoaded();
		
		FacadeFactory.GetInstance().SendMessage(Message.LevelLoaded, this);
		
		new DradisUpdater(this);
		// Invoke looks the method up by its name string, so renaming AutoAllocateConsumables would
		// silently stop this delayed call.
		Invoke("AutoAllocateConsumables", 4.0f); // a dirty way to ensure there are at least some modifications to display in GUI
	}

	private void AddToCombatGui(IGUIRenderable renderable)
	{
		FacadeFactory.GetInstance().SendMessage(Message.AddToCombatGui, renderable);
	}

	private void AutoAllocateConsumables()
	{
		Game.Me.AutoAllocateConsumables();
	}
	
	/// <summary>
	/// Each yield return 0 waits one frame. The stages are cards, jump-in, ship object, ship
	/// loaded, ship skin, jump completion, and anchor target. Each stage polls until its condition
	/// holds and has no timeout.
	/// </summary>
	private IEnumerator Preload(PreloaderState state)
	{
		// Block activity of InputManager to prevent errors during loading.
		UpdateInputManager = false;

		// Saves every active camera's culling mask and sets it to 0 so nothing renders while
		// loading. The same arrays are handed back to SwitchOnCameras at the end.
		Camera[] cameras = FindCameras();
		int[] cullingMasks = SwitchOffCameras(cameras);
		
		float loadingCardsStarts = Time.realtimeSinceStartup;
		bool cardsReady = false;
		// Only objects with CreatingCause.None are counted, and the scan stops at the first one
		// without cards. With five such objects where the third is unloaded, totalCount is 3 and
		// readyCount 2, giving 0.67 and "2/3". An empty registry gives 0/0 and leaves the loop
		// after one frame.
		while (!cardsReady)
		{
			int readyCount = 0;
			int totalCount = 0;
			cardsReady = true;
			foreach (SpaceObject spaceObject in objectRegistry.GetAll())
			{
				if (spaceObject.CreatingCause == CreatingCause.None)
				{
					totalCount++;
					if (!(bool)spaceObject.AreCardsLoaded)
					{
						cardsReady = false;
						break;
					}
					else
					{
						readyCount++;
					}
				}
			}
			// Guards against dividing by zero when no counted objects exist.
			state.Progress = totalCount != 0 ? readyCount / (float)totalCount : 0.0f;
			state.Prompt = "Loading cards " + readyCount + "/" + totalCount;
			Log.Add(state.Prompt);
			yield return 0;
		}
		Log.Add("Preload. Cards were loaded " + (Time.realtimeSinceStartup - loadingCardsStarts));

		state.Progress = 1.0f;
		state.Prompt = "Loading player roster";
		Log.Add(state.Prompt);
		GameProtocol.GetProtocol().JumpIn();

		float loadingPlayerShipStarts = Time.realtimeSinceStartup;
		FakeCounter fakeCounter = new FakeCounter(state);
		state.Prompt = "Loading player ship " + DateTime.UtcNow + "-UTC: " + Game.Me.ServerID;
		Log.Add(state.Prompt);

		// Waits first for SetPlayerShip to supply a ship, then for it to finish loading.
		// FakeCounter cycles the progress bar because no real fraction is known.
		while (playerShip == null)
		{
			fakeCounter.Update();
			yield return 0;
		}
		while (!(bool)playerShip.IsLoaded)
		{
			fakeCounter.Update();
			yield return 0;
		}

		// Sometimes ships remain in grey color, because their SkinLoaded field is remained false.
		// This additional waiting for e field should repair these issue.
		int waitingForSkin = 0;
		while (!playerShip.SkinLoaded)
		{
			fakeCounter.Update();
			// Post-increment means the check first passes at the 1002nd frame of waiting. The
			// counter then resets, so the warning repeats about every 1002 frames until the skin
			// arrives.
			if(waitingForSkin++ > 1000) {
				waitingForSkin = 0;
				Debug.LogWarning("Waiting for ship skin (taking very long)");
			}
			yield return 0;
		}

		state.Progress = 1.0f;
		Log.Add("Preload. Player Ship were loaded " + (Time.realtimeSinceStartup - loadingPlayerShipStarts)
		        + "\nPlayer Ship.Locating " + playerShip.LocatingTime
		        + "\nPlayer Ship.CardsLoading " + playerShip.CardsLoadingTime
		        + "\nPlayer Ship.Constructing " + playerShip.ConstructingTime
		        + "\nPlayer Ship.Loading " + playerShip.LoadingTime);

		Debug.Log("Me.PlayerShip loaded: " + playerShip);
		yield return 0;

		// Slots are reset only after the ship has fully loaded and before the server is asked to
		// complete the jump.
		Game.Me.ActiveShip.ResetSlots();

		GameProtocol.GetProtocol().RequestCompleteJump();
		
		// When the player arrived anchored, waits until the anchor target exists in the registry.
		// Otherwise the loop exits at once.
		while (Game.Me.Anchored && objectRegistry.Get(Game.Me.AnchorTarget) == null)
		{
			yield return 0;
		}

		// Undoes the loading-time blocking in reverse: input, GUI rendering, then the saved
		// culling masks.
		UpdateInputManager = true;
		Game.GUIManager.IsRendered = true;
		SwitchOnCameras(cameras, cullingMasks);

		// Ship quality under 0.2 triggers a critical durability warning on screen.
		if (Game.Me.ActiveShip.Quality < 0.2f)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification("%$bgo.durability.warning_critical%", NotificationCategory.Negative));
		}

		FacadeFactory.GetInstance().SendMessage(Message.AutoSubscribe, objectRegistry.GetAll());

		// story contents handles the popup tip visibility in story level StoryContentProvider
		if (!IsStory)
		{
			if (IsHomeSector)
			{
				Game.PopupTipManager.DisplayPopupTip(PopupTipType.Undock);
			}

			if (Game.JustJumped)
			{
				Game.PopupTipManager.DisplayPopupTip(PopupTipType.SectorJump);
			}

			Game.PopupTipManager.CheckBattlespacePopupTip();
		}
		
		// Cleared even in story levels, so the sector-jump tip is not shown again on the next
		// level unless another jump sets it.
		Game.JustJumped = false;
		Card.GlobalFogDesc.Apply();

		if (Location == GameLocation.Zone)
		{
			ZoneProtocol.GetProtocol().HasPaidAdmission(ZoneGuid);
		}

		Log.Add("Player with ID :" + Game.Me.ServerID + " has made it into the game");
	}

	/// <summary>
	/// Needs a scene object named "Camerabox" to host the camera component. The property
	/// ShipRoleSpecificsFactory used below returns the field assigned on the next line, so the
	/// assignment must come first.
	/// </summary>
	private void SetupShipSpecificControls()
	{
		if (ownPlayerShipSpawned)
		{
			return;
		}
		ownPlayerShipSpawned = true;

		GameObject camerabox = GameObject.Find("Camerabox");

		shipRoleSpecificsFactory = new ShipRoleSpecificsFactory( playerShip );

		// camera behaviours
		Type shipCameraBehaviourType = ShipRoleSpecificsFactory.GetSpecificCameraBehaviour();
		// The type returned by the factory must derive from SpaceCameraBase for this cast to
		// succeed.
		spaceCamera = (SpaceCameraBase)camerabox.AddComponent(shipCameraBehaviourType);
		
		// ship specific controls
		ShipControls = ShipRoleSpecificsFactory.CreateShipSpecificControls();
		Game.InputDispatcher.AddListener(ShipControls);
		
		// ship specific camera behaviour
		Game.InputDispatcher.AddListener(spaceCamera);

		// ship specific hud elements
		var specialHudElements = ShipRoleSpecificsFactory.CreateSpecialHudElements();
		// All special HUD elements are handed to the combat GUI before any of them becomes an
		// input listener.
		foreach (var item in specialHudElements)
		{
			AddToCombatGui(item);
		}
		foreach (var item in specialHudElements)
		{
			Game.InputDispatcher.AddListener(item);
		}

	}

	/// <summary>
	/// Requires Camera.main to carry StarFog2 and Stardust components. Four background layers are
	/// built first, then any number of suns, moving nebulae and lights listed on the card.
	/// </summary>
	private void CreateEnvironment()
	{
		Log.Add("Creating Environment : " + Card.GUICard.Name);

		createEnviromentTime = Time.realtimeSinceStartup;

		new BackgroundConstructor(Card.NebulaDesc, "Nebula").Construct();
		new BackgroundConstructor(Card.StarsDesc, "Stars").Construct();
		new BackgroundConstructor(Card.StarsMultDesc, "StarsMult").Construct();
		new BackgroundConstructor(Card.StarsVarianceDesc, "StarsVariance").Construct();
		RenderSettings.ambientLight = Card.AmbientColor;

		foreach (SunDesc desc in Card.SunDescs)
		{
			Log.Add("Sun exists and is contructing");
			new SunConstructor(desc).Construct();
		}

		foreach (MovingNebulaDesc desc in Card.MovingNebulaDescs)
		{
			new MovingNebulaConstructor(desc).Construct();
		}

		foreach (LightDesc desc in Card.LightDescs)
		{
			new LightConstructor(desc).Construct();
		}

		Camera.main.GetComponent<StarFog2>().Color = Card.FogColor;
		Camera.main.GetComponent<StarFog2>().CloudCount = Card.FogDensity;

		Camera.main.GetComponent<Stardust>().Initialize(Card.DustColor);
		Log.Add("Creating of " + Card.GUICard.Name + " finished. Time to create: "
		        + (Time.realtimeSinceStartup - createEnviromentTime));
	}

	/// <summary>
	/// Layout is relative to the dradis rect. With a dradis width of 200, the tylium bar sits at x
	/// = -105 and the speed control at x = 110. The options button then sits left of the tylium bar
	/// by half its width plus 20.
	/// </summary>
	private void CreateGUI()
	{
		Log.Add("Creating GUI");
		FacadeFactory.GetInstance().SendMessage(Message.CreateLevelUi, this);	// make sure all stores are initialized
		createGuiTime = Time.realtimeSinceStartup;
		JumpActionsHandler jumpActionsHandler = new JumpActionsHandler();
		ExperienceBar experienceBar = new ExperienceBar();
		AtlasCache atlasCache = new AtlasCache(new float2(23f, 23f));
		DradisManager dradisElement = new DradisManager(atlasCache);
		
		GUITyliumFillbar tyliumFillbar = new GUITyliumFillbar();
		tyliumFillbar.Parent = dradisElement.SmartRect;
		tyliumFillbar.Position = new float2(-(dradisElement.SmartRect.Width / 2f + 5f), 0f);
		
		guiSpeedControl = new GUISpeedControl();
		guiSpeedControl.Parent = dradisElement.SmartRect;
		guiSpeedControl.Position = new float2(dradisElement.SmartRect.Width / 2f + 10f, 0f);

		GUIOptionsButtons optionsButton = new GUIOptionsButtons();
		optionsButton.Parent = tyliumFillbar.SmartRect;
		optionsButton.Position = new float2(-(tyliumFillbar.SmartRect.Width / 2f + 20f), 0f);

		

		// A second atlas cache with 40 by 35 cells is shared by the ability toolbar and small
		// paperdoll. The dradis and system map share the 23 by 23 one.
		AtlasCache atlasCacheNew = new AtlasCache(new float2(40, 35));
		GUIAbilityToolbar abilityToolbar = new GUIAbilityToolbar(atlasCacheNew);
		Game.GUIManager.AddPanel(abilityToolbar);
		
		GUISmallPaperdoll smallPaperdoll = new GUISmallPaperdoll(atlasCacheNew);
		smallPaperdoll.Parent = abilityToolbar.SmartRect;

		GUISmallPaperdollCarrierRepairPanel SmallPaperdollCarrierRepairPanel = new GUISmallPaperdollCarrierRepairPanel();
		Timer.CreateTimer("carrierRepairUpdateTimer", 1.0f, 1.0f, SmallPaperdollCarrierRepairPanel.PeriodicUpdate);

		GUICharacterStatusWindow characterStatusWindow = new GUICharacterStatusWindow(true);
		guiSlotManager = new GUISlotManager();
		GUISystemMap systemMap = new GUISystemMap(atlasCache);
		Gui.GuiConsumablePanel guiConsumable = new Gui.GuiConsumablePanel();
		Gui.JumpCountdown jumpCountdown = new Gui.JumpCountdown();
		GuiThreat guiThreat = new GuiThreat();

		MissileWarningBar missileWarningBar = new MissileWarningBar(IncomingMissiles);

		NotificationManager notificationManager = new NotificationManager();
		MessageBoxManager messageBoxManager = new MessageBoxManager();
		GUIShopCantbuyWindow guiShopCantbuy = new GUIShopCantbuyWindow(null);
		guiShopCantbuy.Hide();
		GuiDotAreaNotificationPanel dotAreaPanel = new GuiDotAreaNotificationPanel();

		HudMediator hudMediator = (HudMediator)FacadeFactory.GetInstance().FetchView("HudMediator");
		GuiMediator guiMediator = (GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator");
		SystemMap3DMediator sectorMap3DMediator = (SystemMap3DMediator)FacadeFactory.GetInstance().FetchView("SectorMap3DMediator");

		if (IsGlobal)
		{
			GuiOutpostProgress guiOutpostProgress = new GuiOutpostProgress();
			Game.GUIManager.AddPanel(guiOutpostProgress);
			this.AddToCombatGui(guiOutpostProgress);
		}

		Game.Ticker.IsRendered = !IsTutorialMission;
		Game.GUIManager.AddPanel(jumpActionsHandler);
		Game.GUIManager.AddPanel(experienceBar);
		Game.GUIManager.AddPanel(dradisElement);
		Game.GUIManager.AddPanel(tyliumFillbar);
		Game.GUIManager.AddPanel(guiSpeedControl);
		Game.GUIManager.AddPanel(optionsButton);
		Game.GUIManager.AddPanel(smallPaperdoll);
		Game.GUIManager.AddPanel(SmallPaperdollCarrierRepairPanel);
		Game.GUIManager.AddPanel(guiSlotManager);

		if (IsGlobal || IsBattlespace || IsTournament)
		{
			GuiWingsMainPanel wingsManager = new GuiWingsMainPanel();
			Game.GUIManager.AddPanel(wingsManager);
			Game.InputDispatcher.AddListener(wingsManager);
		}

		GalaxyMapMain galaxyMap = new GalaxyMapMain();
		Game.GUIManager.AddPanel(galaxyMap);
		Game.InputDispatcher.AddListener(galaxyMap);

		Game.GUIManager.AddPanel(systemMap);
		Game.GUIManager.AddPanel(guiConsumable);
		Game.GUIManager.AddPanel(jumpCountdown);
		Game.GUIManager.AddPanel(guiThreat);
		Game.GUIManager.AddPanel(missileWarningBar);
		if (!IsTutorialMission)
		{
			Game.GUIManager.AddPanel(characterStatusWindow);
		}
		
		Game.GUIManager.AddPanel(messageBoxManager);
		Game.GUIManager.AddPanel(dotAreaPanel);
		// Removing and re-adding the console places it after the panels added so far, instead of
		// leaving it at its earlier position.
		Console console = Game.Console;
		Game.GUIManager.RemovePanel(console);
		Game.GUIManager.AddPanel(console);
		Game.GUIManager.AddPanel(notificationManager);
		Game.GUIManager.AddPanel(guiShopCantbuy);
		if (!IsArena)
		{
			Game.GUIManager.AddPanel(new GUIChatNew());
		}
		

		// Both are removed here and added back further down, among the other listeners.
		Game.InputDispatcher.RemoveListener(console);
		//on some levels, e.g. arena, chat doesn't exist
		Game.InputDispatcher.RemoveListener(Game.GUIManager.Find<GUIChatNew>());
		Game.InputDispatcher.AddListener(sectorMap3DMediator);
		Game.InputDispatcher.AddListener(hudMediator);
		Game.InputDispatcher.AddListener(guiMediator);
		Game.InputDispatcher.AddListener(guiShopCantbuy);
		Game.InputDispatcher.AddListener(console);
		Game.InputDispatcher.AddListener(guiConsumable);
		Game.InputDispatcher.AddListener(messageBoxManager);
		Game.InputDispatcher.AddListener(systemMap);
		if (!IsTutorialMission)
		{
			Game.InputDispatcher.AddListener(characterStatusWindow);
		}
		
		Game.InputDispatcher.AddListener(guiSlotManager);
		Game.InputDispatcher.AddListener(smallPaperdoll);
		Game.InputDispatcher.AddListener(SmallPaperdollCarrierRepairPanel);
		Game.InputDispatcher.AddListener(abilityToolbar);
		Game.InputDispatcher.AddListener(optionsButton);
		Game.InputDispatcher.AddListener(guiSpeedControl);
		Game.InputDispatcher.AddListener(tyliumFillbar);
		Game.InputDispatcher.AddListener(dradisElement);
		Game.InputDispatcher.AddListener(experienceBar);
		Game.InputDispatcher.AddListener(Game.GUIManager.Find<GUIChatNew>());
		Game.InputDispatcher.AddListener(jumpActionsHandler);
		Game.InputDispatcher.AddListener(dotAreaPanel);
		Game.InputDispatcher.AddListener(missileWarningBar);
		Game.InputDispatcher.AddListener(new TargetSelector());
		
		Game.InputDispatcher.AddListener(notificationManager);
		
		AddToCombatGui(guiSpeedControl);
		AddToCombatGui(tyliumFillbar);
		AddToCombatGui(smallPaperdoll);
		AddToCombatGui(abilityToolbar);
		AddToCombatGui(experienceBar);
		AddToCombatGui(dradisElement);
		AddToCombatGui(optionsButton);
		AddToCombatGui(guiSlotManager);
		AddToCombatGui(jumpActionsHandler);
		AddToCombatGui(missileWarningBar);

		AddToCombatGui(Game.Ticker);
		AddToCombatGui(Game.GUIManager.Find<Gui.JumpCountdown>());


		AddToCombatGui(guiThreat);
		AddToCombatGui(notificationManager);
		AddToCombatGui(Game.Ticker);

		// When an object leaves the registry, OnRegistryChanged tells the active ship so it can
		// drop it as a target.
		objectRegistry.OnChanged += OnRegistryChanged;

		if (!IsTutorialMission) {
			Game.DelayedActions.Add(Game.SpecialOfferManager.Check);
		}

		// A dialog-only panel that removes itself after 3 seconds and then wakes the delayed
		// actions, such as the special offer check queued just above.
		GuiPanel waiter = new GuiPanel();
		TimerSimple timerSimple = new TimerSimple(3.0f, delegate
		{
			Game.UnregisterDialog(waiter);
			Game.DelayedActions.Awake();
		});
		waiter.AddChild(timerSimple);
		Game.RegisterDialog(waiter, true);

		if (!IsTutorialMission)
		{
			LevelGuiInitializer.Init();
		}

		GuiMailUnread guiMailUnread = Game.GUIManager.Find<GuiMailUnread>();
		if (guiMailUnread != null)
		{
			guiMailUnread.Align = Align.UpCenter;
			guiMailUnread.Position = new Vector2(0, 0);
			this.AddToCombatGui(guiMailUnread);
		}

		FacadeFactory.GetInstance().SendMessage(Message.RecheckSystemButtons);
		CheckOptionsButtons(optionsButton);
		Log.Add("Creating of GUI is finished taking: "
		        + (Time.realtimeSinceStartup - createGuiTime));
	}

	/// <summary>
	/// Attaches the sector sound effects to the scene's AudioListener with zero local offset and
	/// rotation, so they follow the listener. The scene must contain an AudioListener.
	/// </summary>
	protected override void Start()
	{
		sectorSfx = (SectorSFX)Instantiate(SpaceExposer.GetInstance().SectorSFXPrefab);
		sectorSfx.transform.parent = FindObjectOfType<AudioListener>().transform;
		sectorSfx.transform.localPosition = Vector3.zero;
		sectorSfx.transform.localRotation = Quaternion.identity;
		sectorSfx.IncomingMissiles = this.IncomingMissiles;
		
		base.Start();
	}

	/// <summary>
	/// Order each frame: tick check, ship controls update and flush, movement and update of each
	/// registered object at sector time, target distance, then the bounds check.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		if (!isTimeInit)
		{
			return;
		}

		Tick.Update(Game.TimeSync.SectorTime);
		if (Tick.IsNewTick())
		{
			// Advances the registry once per new tick rather than once per frame.
			objectRegistry.Advance();
		}

		if (ShipControls != null)
		{
			ShipControls.Update();
			ShipControls.RequestFlush();
		}

		foreach (SpaceObject spaceObject in objectRegistry.GetAll())
		{
			spaceObject.Move(Game.TimeSync.SectorTime);
			spaceObject.Update();
		}

		if (GetPlayerTarget() != null)
		{
			float distance = (GetPlayerTarget().Position - GetPlayerPosition()).magnitude;
			GetPlayerTarget().SetDistance(distance);
		}
		// The notification fires on the frame the player first leaves the bounds, and again only
		// after coming back inside and leaving once more.
		bool playerIsInEmptySpace = PlayerIsInEmptySpace;
		if (playerIsInEmptySpace && !isEmptySpaceMessageShown)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification, new PlainNotification("%$bgo.etc.fly_too_far%", NotificationCategory.Neutral));
			isEmptySpaceMessageShown = true;
		}
		if (!playerIsInEmptySpace)
		{
			isEmptySpaceMessageShown = false;
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		if (HudIndicatorManagerUgui.CurrentManager != null)
			HudIndicatorManagerUgui.CurrentManager.RemoteLateUpdate();
	}

	/// <summary>
	/// The sector is centred on the origin. With a width of 2000, any |x| above 1000 is outside. x
	/// is tested against half the width and z against half the length, while height (y) is never
	/// checked.
	/// </summary>
	public bool PlayerIsInEmptySpace
	{
		get
		{
			return (Mathf.Abs(GetPlayerPosition().x) > GetSectorSize().x / 2f) || (Mathf.Abs(GetPlayerPosition().z) > GetSectorSize().y / 2f);
		}
	}

	/// <summary>
	/// The registry is cleared only when the level is left while the game keeps running.
	/// </summary>
	public override void OnQuit()
	{
		base.OnQuit();

		if (!Game.IsQuitting)
		{
			objectRegistry.Clear();
		}
	}

	/// <summary>
	/// FindObjectsOfType returns only active cameras, so cameras enabled later during loading are
	/// neither blanked nor restored.
	/// </summary>
	private Camera[] FindCameras()
	{
		return FindObjectsOfType(typeof(Camera)) as Camera[];
	}

	/// <summary>
	/// The returned masks share their indexes with the cameras array, which SwitchOnCameras relies
	/// on.
	/// </summary>
	private int[] SwitchOffCameras(Camera[] cameras)
	{
		int[] cullingMasks = new int[cameras.Length];
		for (int i = 0; i < cameras.Length; i++)
		{
			cullingMasks[i] = cameras[i].cullingMask;
		}
		foreach (Camera camera in cameras)
		{
			camera.cullingMask = 0;
		}
		return cullingMasks;
	}

	private void SwitchOnCameras(Camera[] cameras, int[] cullingMasks)
	{
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].cullingMask = cullingMasks[i];
		}
	}

	/// <summary>
	/// Needs a target that accepts docking. A visible jump countdown is cancelled first. A
	/// player-ship target gets an anchor request and the selection is cleared, while any other
	/// target gets a dock request.
	/// </summary>
	public void Dock()
	{
		SpaceObject spaceObject = GetPlayerTarget();
		if (spaceObject != null && spaceObject.CanDock(true))
		{
			DockTarget = spaceObject;

			Gui.JumpCountdown jumpCountdown = Game.GUIManager.Find<Gui.JumpCountdown>();
			if (jumpCountdown != null && jumpCountdown.IsRendered)
			{
				JumpActionsHandler.CancelJumpSequence();
			}

			if (spaceObject is PlayerShip)
			{
				FacadeFactory.GetInstance().SendMessage(Message.DockAtPlayerShipRequest, spaceObject);
				GameProtocol.GetProtocol().RequestAnchor(spaceObject.ObjectID);
				TargetSelector.SelectTargetRequest(null, false);
			}
			else
			{
				GameProtocol.GetProtocol().RequestDock(spaceObject.ObjectID, 0f);
			}
		}
	}

	public void StopSector()
	{
		GameProtocol.GetProtocol().Quit();
		Game.Me.Stats.ClearSectorModifiers();
		if (Game.Me.Party.inGroupJump)
		{
			JumpActionsHandler.CancelJumpSequence();
		}
	}

	/// <summary>
	/// The parameter is either a DeathDesc or a Price. In arenas only the slot reset happens. A
	/// DeathDesc shows the death notice and schedules the respawn dialogue.
	/// </summary>
	public void PlayerDied(object parameter)
	{
		Game.Me.ActiveShip.ResetSlots();
		if (IsArena)
		{
			return;
		}
		if (parameter is DeathDesc)
		{
			DeathDesc deathDesc = parameter as DeathDesc;
			DeathNotificator.Show(deathDesc);
			Timer.CreateTimer("ShowRespawnDialogue", 2f, 2f, ShowRespawnDialogue, deathDesc, true);
		}
		else if (parameter is Price)
		{
			Price price = parameter as Price;
			foreach (KeyValuePair<ShipConsumableCard, float> current in price.items)
			{
				// For the one consumable card with this fixed GUID, the priced amount is truncated
				// to uint and offered in a buy-continue dialog.
				if (current.Key.CardGUID == 264733124u)
				{
					Game.RegisterDialog(new BuyContinueDialog((uint)current.Value), true);
				}
			}
		}
	}

	/// <summary>
	/// Story levels, including tutorials, leave the sector instead of offering a respawn.
	/// Elsewhere, an open death popup is reused by swapping in the new DeathDesc, and otherwise a
	/// respawn dialog opens.
	/// </summary>
	public void ShowRespawnDialogue(object parameter)
	{
		DeathDesc deathDesc = parameter as DeathDesc;
		if (IsStory)
		{
			StopSector();
		}
		else
		{
			GuiDeathPopup guiDeathPopup = Game.GUIManager.Find<GuiDeathPopup>();
			if (guiDeathPopup == null)
			{
				PlayerRespawnDialog.Show(deathDesc);
			}
			else
			{
				guiDeathPopup.m_deathDesc = deathDesc;
			}
		}
	}

	private void OnRegistryChanged(SpaceObject obj, SpaceObjectEvent notification)
	{
		if (notification == SpaceObjectEvent.Removed
		    && Game.Me != null && Game.Me.ActiveShip != null)
		{
			Game.Me.ActiveShip.OnTargetLost(obj);
		}
	}

	/// <summary>
	/// The arena button is hidden in arena, battlespace, story, tournament and tutorial levels, and
	/// guild in tutorial and story. The zones browser shows only outside arena and story, and only
	/// when the provider reports zones.
	/// </summary>
	public override void CheckSystemButtons(SystemButtonWindow systemButtons)
    {
        base.CheckSystemButtons(systemButtons);
		systemButtons.ShowArena(!IsArena && !IsBattlespace && !IsStory && !IsTournament && !IsTutorialMission);
		systemButtons.ShowGuild(!IsTutorialMission && !IsStory);
		ZonesDataProvider zonesDataProvider = (ZonesDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ZonesDataProvider");
		if (IsArena || IsStory || IsTutorialMission || !zonesDataProvider.HasZones)
		{
			systemButtons.ShowZonesBrowser(false);
		}
		else
		{
			systemButtons.ShowZonesBrowser(true);
		}
		if (IsTutorialMission) {
			systemButtons.ShowJournal(false);
			systemButtons.ShowHold(false);
		}
    }

	/// <summary>
	/// Since IsStory covers tutorials, the galaxy map button is hidden in all story levels, while
	/// restock is hidden only in tutorials and teasers. Missing buttons are skipped.
	/// </summary>
	protected void CheckOptionsButtons(GUIOptionsButtons optionsButtons)
	{
		// Handle options button tweaks
		if (IsStory)
		{
			GUIButtonNew galaxyMapButton = optionsButtons.Find<GUIButtonNew>("galaxyMap");
			if (galaxyMapButton != null)
			{
				galaxyMapButton.IsRendered = false;
			}
		}
		if (IsTutorialMission)
		{
			GUIButtonNew shopButton = optionsButtons.Find<GUIButtonNew>("restock");
			if (shopButton != null)
			{
				shopButton.IsRendered = false;
			}
		}
	}

}

/// <summary>
/// Fills the progress bar in twelve steps of 1/12 and wraps back to zero, at most once per 100 ms
/// of wall-clock time however often Update runs. The first call always updates because
/// nextUpdateDue starts at DateTime.MinValue.
/// </summary>
public class FakeCounter
{
	private const int REFRESH_INTERVAL_MILLISECONDS = 100;
	private const int CHUNK_COUNT = 12;

	private DateTime nextUpdateDue = DateTime.MinValue;
	private int counter = 0;
	private PreloaderState state;

	public FakeCounter(PreloaderState state)
	{
		this.state = state;
	}

	public void Update()
	{
		DateTime now = DateTime.UtcNow;
		if (nextUpdateDue >= now)
		{
			return;
		}
		nextUpdateDue = now.AddMilliseconds(REFRESH_INTERVAL_MILLISECONDS);
		// After thirteen earlier updates, counter is 13, and 13 % 12 = 1 gives 1/12, about 0.083.
		state.Progress = ((counter++) % CHUNK_COUNT) / (float)CHUNK_COUNT;
	}
}
