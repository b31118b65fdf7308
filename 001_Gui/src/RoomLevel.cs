/*
 * Runs a room level: Initialize stores the card GUID and sector id from the profile, requests shop
 * items and installs a RoomStateLoad whose loaded handler first calls OnFinishLoaded and then sets
 * the flag the loading screen waits on. OnFinishLoaded spawns the scene prefab, builds NPC areas
 * from the room card, prepares the camera and GUI, clears the room state and notifies the room and
 * world protocols. Update forwards each frame to the current room state while one is set. A
 * start-dialog message runs a coroutine that installs a RoomStateNewDialog for the named NPC, and
 * OnEndDialog clears it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomLevel : GameLevel
{
    #region constants

    /// <summary>
    /// Seconds the start-dialog coroutine waits for a nonzero capital ship cost before giving up.
    /// </summary>
    private const float DIALOG_TIME_OUT = 5f;

    #endregion constants

    #region inner classes

    /// <summary>
    /// Its flag is set once the room state finishes loading; AddLoadingScreenDependencies makes
    /// IsStarted depend on it, so the level only counts as started after loading.
    /// </summary>
    private class RoomLevelLoadedTrigger : ILoadable
    {
        private readonly Flag isLoaded = new Flag();

        public Flag IsLoaded { get { return isLoaded; } }
    }

    #endregion inner classes

    #region attributes

    /// <summary>
    /// Card and WorldCard fetch the catalogue card for this GUID on every access, in the room and
    /// world views.
    /// </summary>
    private uint cardGUID;
    private RoomLevelLoadedTrigger isLoadedTrigger = new RoomLevelLoadedTrigger();
    /// <summary>
    /// Sector id from the profile; all bits set until Initialize runs.
    /// </summary>
    private uint serverID = 0xffffffff;

    /// <summary>
    /// Built in OnFinishLoaded and null before then, so FindNPCArea only works once loading has
    /// finished.
    /// </summary>
    private List<NPCArea> npcs;
    /// <summary>
    /// RoomStateLoad while loading, null after loading and between dialogs, RoomStateNewDialog
    /// while a dialog runs.
    /// </summary>
    private RoomState roomState;
    private Dialog dialogModel;

    public Gui.Tooltips.GuiAdvancedLabelTooltip roomDetectionToolTip;
    public RoomBlackFading roomBlackFading;
    public ShipCustomizationWindow shipCustomizationWindow;
    public Gui.Hangar.HangarWindow hangarWindow;
    public Gui.DamageWindow.DWWindow repairGui;
    public ShopWindow shopWindow;
    public Gui.ShipShop.ShipShop shipShop;
    public GUICharacterStatusWindow characterStatusWindow;

    #endregion attributes

    #region properties

    public override GameLevelType LevelType
    {
        get { return GameLevelType.RoomLevel; }
    }

    public override bool IsIngameLevel
    {
        get { return true; }
    }

    public RoomCard Card
    {
        get { return (RoomCard)Game.Catalogue.FetchCard(cardGUID, CardView.Room); }
    }

    public WorldCard WorldCard
    {
        get { return (WorldCard)Game.Catalogue.FetchCard(cardGUID, CardView.World); }
    }

    #endregion properties

    #region functions

    /// <summary>
    /// Returns the currently active room level or null if we are not in a ServerRoom.
    /// </summary>
    /// <returns>The currently active room level or null.</returns>
    public static RoomLevel GetLevel()
    {
        return Instance as RoomLevel;
    }

    public RoomState RoomState
    {
        get { return this.roomState; }
    }

    #endregion functions

    protected override void AddLoadingScreenDependencies()
    {
        IsStarted.Depend(isLoadedTrigger);
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        RoomLevelProfile profile = levelProfile as RoomLevelProfile;

        this.cardGUID = profile.CardGuid;
        this.serverID = profile.SectorId;

        base.Initialize(levelProfile);

        // The shop comes from the shop data provider, and its items are requested as soon as the
        // level starts.
        ShopDataProvider sdp = (ShopDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ShopDataProvider");
        this.shop = sdp.Shop;
        this.shop.RequestItems();

        RoomStateLoad roomStateLoad = new RoomStateLoad(this);
        this.roomState = roomStateLoad;

        // The first handler is assigned and the second appended, so on load OnFinishLoaded runs
        // before the flag is set and the loading screen is released only after scene setup.
        roomStateLoad.HandlerLoaded = OnFinishLoaded;
        roomStateLoad.HandlerLoaded += isLoadedTrigger.IsLoaded.Set;

        SceneProtocol.GetProtocol().NotifySceneLoaded();

        // If the player arrived through a group jump, the pending jump sequence is cancelled.
        if (Game.Me.Party.inGroupJump)
        {
            JumpActionsHandler.CancelJumpSequence();
        }

        Game.JustJumped = false;
    }

    public uint ServerId
    {
        get { return serverID; }
    }

    private void CreateGui()
    {
        // Announces UI creation, builds the panels, adds them to the GUI manager, then registers
        // them with the input dispatcher.
        FacadeFactory.GetInstance().SendMessage(Message.CreateLevelUi, this);

        this.roomDetectionToolTip = new Gui.Tooltips.GuiAdvancedLabelTooltip();
        this.roomBlackFading = new RoomBlackFading();
        this.shipCustomizationWindow = new ShipCustomizationWindow();
        this.hangarWindow = new Gui.Hangar.HangarWindow();
        this.repairGui = new Gui.DamageWindow.DWWindow();
        this.shopWindow = new ShopWindow();
        this.shipShop = new Gui.ShipShop.ShipShop();

        Gui.GuiWingsMainPanel squadron = new Gui.GuiWingsMainPanel();
        this.characterStatusWindow = new GUICharacterStatusWindow(false);

        var messageBoxManager = new MessageBoxManager();
        GUIShopCantbuyWindow shopCBWindow = new GUIShopCantbuyWindow(null);
        shopCBWindow.Hide();

        HudMediator hudMediator = (HudMediator)FacadeFactory.GetInstance().FetchView("HudMediator");
        GuiMediator guiMediator = (GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator");

        GuiDataProvider gdp = FacadeFactory.GetInstance().FetchDataProvider("GuiDataProvider") as GuiDataProvider;
        // The old GUI manager is rendered only while the MVC window manager is not drawing.
        if (gdp.MvcRoot.WindowManager.IsDrawn() == false)
        {
            Game.GUIManager.IsRendered = true; 
        }
        Game.Ticker.IsRendered = true;

        Game.GUIManager.AddPanel(shipShop);
        Game.GUIManager.AddPanel(repairGui);
        Game.GUIManager.AddPanel(hangarWindow);
        Game.GUIManager.AddPanel(characterStatusWindow);
        Game.GUIManager.AddPanel(shipCustomizationWindow);
        Game.GUIManager.AddPanel(squadron);
        Game.GUIManager.AddPanel(shopWindow);
        Game.GUIManager.AddPanel(shopCBWindow);
        Game.GUIManager.AddPanel(roomDetectionToolTip);
        Game.GUIManager.AddPanel(messageBoxManager);
        Game.GUIManager.AddPanel(roomBlackFading);
        Game.GUIManager.AddPanel(new GUIChatNew());
        Game.GUIManager.NotifyAboutResolutionChanged();

        // The chat panel is taken out of the dispatcher and added back after the mediators and
        // windows, so it is registered once, at that place in the listener order.
        Game.InputDispatcher.RemoveListener(Game.GUIManager.Find<GUIChatNew>());
        Game.InputDispatcher.AddListener(guiMediator);

        Game.InputDispatcher.AddListener(hudMediator);
        Game.InputDispatcher.AddListener(messageBoxManager);
        Game.InputDispatcher.AddListener(shopCBWindow);
        Game.InputDispatcher.AddListener(shipCustomizationWindow);
        Game.InputDispatcher.AddListener(shopWindow);
        Game.InputDispatcher.AddListener(characterStatusWindow);
        Game.InputDispatcher.AddListener(hangarWindow);
        Game.InputDispatcher.AddListener(repairGui);
        Game.InputDispatcher.AddListener(shipShop);
        Game.InputDispatcher.AddListener(Game.GUIManager.Find<GUIChatNew>());
        Game.InputDispatcher.AddListener(squadron);

        GUIManager.Find<GUIChatNew>().IsRendered = true;

        // The special offer check is queued; the waiter dialog's three second timer then
        // unregisters the waiter and wakes the delayed actions, so the check runs about three
        // seconds after the GUI is built.
        Game.DelayedActions.Add(Game.SpecialOfferManager.Check);

        Gui.GuiPanel waiter = new Gui.GuiPanel();

        var triggerTimer = new Gui.TimerSimple(3, delegate
        {
            Game.UnregisterDialog(waiter);
            Game.DelayedActions.Awake();
        });
        waiter.AddChild(triggerTimer);
        Game.RegisterDialog(waiter, true);

        FacadeFactory.GetInstance().SendMessage(Message.RecheckSystemButtons);

        LevelGuiInitializer.Init();

        Vector2.MoveTowards(Vector2.zero, Vector2.one * 15, 1);

        FacadeFactory.GetInstance().SendMessage(Message.LevelUiInstalled);
    }

    public override void CheckSystemButtons(SystemButtonWindow systemButtons)
    {
        base.CheckSystemButtons(systemButtons);

        // The arena button always shows in rooms; the zones browser shows only when the zones
        // provider reports zones.
        systemButtons.ShowArena(true);
        bool hasZones = ((ZonesDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ZonesDataProvider")).HasZones;
        systemButtons.ShowZonesBrowser(hasZones);
    }

    protected override void Update()
    {
        base.Update();
        // Nothing runs here after loading and between dialogs, when the state is null.
        if (roomState != null)
        {
            roomState.Update();
        }
    }

    private List<NPCArea> SetupAreaNpcs()
    {
        GameObject npcsRoot = GameObject.Find("NPCs");

        // A scene without an "NPCs" object yields an empty list, so the room has no talkable NPCs.
        if (npcsRoot == null)
        {
            return new List<NPCArea>();
        }

        List<NPCArea> npcList = new List<NPCArea>();
        // Each card NPC must have a child of the same name under "NPCs" and, below it, a transform
        // whose lower-cased name contains "pelvis"; NPCs missing either are logged and skipped.
        foreach (RoomNPC npc in Card.NPCs)
        {
            Transform npcObject = npcsRoot.transform.FindChild(npc.NPC);
            if (npcObject == null)
            {
                Debug.LogWarning("Could not create NPC: " + npc.NPC + " because npcObject is null");
                continue;
            }

            Transform hipsObject = null;
            // The search includes npcObject itself and takes the first match in hierarchy order.
            foreach (Transform child in npcObject.GetComponentsInChildren<Transform>())
            {
                if (child.name.ToLower().Contains("pelvis"))
                {
                    hipsObject = child;
                    break;
                }
            }
            
            if(hipsObject == null)
            {
                Debug.LogWarning("HipsObject is null");
                continue;
            }

            NPCArea area = hipsObject.gameObject.AddComponent<NPCArea>();
            area.npc = npc;
            area.level = this;
            area.npcRoot = npcObject;

            // The highlighter sits on the NPC root while the area and dialog components go on the
            // pelvis object.
            HighlightingSystem.Highlighter highlighter = npcObject.gameObject.AddComponent<HighlightingSystem.Highlighter>();
            area.highlightableObject = highlighter;
            

            npcList.Add(area);
            hipsObject.gameObject.AddComponent<DialogCharacterInfo>().characterName = npc.NPC;
            hipsObject.gameObject.AddComponent<DialogCharacterAnimation>();
        }
        return npcList;
    }

    private NPCArea FindNPCArea(string npcName)
    {
        foreach (NPCArea npcArea in npcs)
        {
            // Linear search by NPC name; returns the first match, or null if none.
            if (npcArea.npc.NPC == npcName)
                return npcArea;
        }
        return null;
    }

    protected void OnFinishLoaded()
    {
        RoomStateLoad roomStateLoad = this.roomState as RoomStateLoad;

        Instantiate(roomStateLoad.ScenePrefab.Asset, Vector3.zero, new Quaternion());

        npcs = SetupAreaNpcs();

        GameObject mainCamera = GameObject.Find("ROOM_CAMERA");
        // If ROOM_CAMERA is missing or has no Camera, a default camera with GUI layer and audio
        // listener is built instead.
        if (mainCamera == null || mainCamera.GetComponent<Camera>() == null)
        {
            Log.Warning("WARNING!!!: ROOM_CAMERA not found!");
            mainCamera = new GameObject("DefaultCamera");
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<GUILayer>();
            mainCamera.AddComponent<AudioListener>();
        }

        mainCamera.AddComponent<HighlightingSystem.HighlightingRenderer>();
        // Tagging comes before Camera.main is read, so the switcher receives this camera.
        mainCamera.tag = "MainCamera";
		this.cameraSwitcher = new CameraSwitcher(Camera.main);
        CameraDetector cameraDetector = mainCamera.AddComponent<CameraDetector>();

        CreateGui();

        Game.InputDispatcher.AddListener(cameraDetector);

        // Dropping the load state leaves Update idle until a dialog starts.
        roomState = null;
        RoomProtocol.GetProtocol().Enter();
        FacadeFactory.GetInstance().SendMessage(Message.LevelLoaded, this);

        WofProtocol.GetProtocol().RequestWofInit();

        WofProtocol.GetProtocol().RequestWofVisibleMaps();
        WofProtocol.GetProtocol().RequestMapInfo();
    }

    private void OnEndDialog()
    {
        roomState = null;
    }

    public void ReceiveStartDialog(string npc)
    {
		// Runs as a coroutine because starting a dialog may wait several frames.
		StartCoroutine (WaitForReceiveStartDialog (npc));
    }

    private System.Collections.IEnumerator WaitForReceiveStartDialog(string npc)
    {
		bool isCommander = false;
		// For these two NPC names the galaxy map is subscribed and the loop below polls every
		// frame until the capital ship cost is nonzero; called at Time.time 10, it gives up on the
		// first frame at or after 15, logs an error and returns before any dialog state is
		// installed.
		if (npc == "Adama" || npc == "No1")
		{
			isCommander = true;
			// simulate galaxy map open... (because galaxy map is "closed" on room level)
			Game.Galaxy.SubscribeGalaxyMap();
		}

		dialogModel = new Dialog(npc);
		float dialogTimeOutTime = Time.time + DIALOG_TIME_OUT;

		while (isCommander && Game.Galaxy.CapitalShipCost == 0)
		{
			if ( Time.time >= dialogTimeOutTime )
			{
				Debug.LogError("WaitForReceiveStartDialog timed out while waiting for Dialog to change state");
				yield break;
			}

			yield return null;
		}



        //simulate galaxy map close
        Game.Galaxy.UnsubscribeGalaxyMap();

        // If the NPC has no area, the dialog model exists but no dialog state or action handler is
        // set.
        NPCArea npcArea = FindNPCArea(npc);
        if (npcArea != null)
        {
            RoomStateNewDialog roomStateDialog = new RoomStateNewDialog(this, npcArea.gameObject);
            roomStateDialog.HandlerEndDialog = OnEndDialog;
            roomState = roomStateDialog;

            // Actions from the dialog model are routed to the new dialog state.
            dialogModel.actionHandler = new HandleDialogAction(roomStateDialog.OnAction);
        }
    }

    public void RequestTalk(string npc)
    {
        RoomProtocol.GetProtocol().Talk(npc);
    }

    public override bool ConsoleCommand(string message)
    {
        // "talk Adama" splits into two words and requests a talk; any other text, including "talk"
        // with more words, goes to the base level.
        string[] words = message.Split(' ');

        if (words.Length == 2 && words[0] == "talk")
        {
            RequestTalk(words[1]);
            return true;
        }
        else
        {
            return base.ConsoleCommand(message);
        }
    }

    public override void OnQuit()
    {
        base.OnQuit();
        // The dialog model is dropped after the base quit handling.
        this.dialogModel = null;
    }
}
