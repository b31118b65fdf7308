using UnityEngine;

// Base of every level script: Game.InstantiateLevel adds one to a new object per scene. It owns the
// level's GUI, input and tooltip managers and counts as loaded once its own loading-screen
// dependencies are.
public abstract class GameLevel : MonoBehaviour, ILoadable
{
    private static GameLevel instance;

    private readonly Flag isStarted = new Flag();

    protected GUIManager guiManager;
    protected InputManager inputManager;
    protected Gui.Tooltips.GuiAdvancedTooltipManager tooltipManager;
    protected CutsceneManager cutsceneManager;

    public CameraSwitcher cameraSwitcher;
    public Shop shop;

    public static GameLevel Instance
    {
        get { return instance; }
    }

    public abstract GameLevelType LevelType { get; }

    public virtual bool IsIngameLevel
    {
        get { return false; }
    }

    public virtual float NearClipPlane
    {
        get { return 0.3f; }
    }

    public virtual float FarClipPlane
    {
        get { return 1000f; }
    }

    public GUIManager GUIManager
    {
        get { return guiManager; }
    }

    public InputManager InputManager
    {
        get { return inputManager; }
    }

    public Gui.Tooltips.GuiAdvancedTooltipManager TooltipManager
    {
        get { return tooltipManager; }
    }

    public CutsceneManager CutsceneManager
    {
        get { return cutsceneManager; }
    }

    public Shop Shop
    {
        get { return shop; }
    }

    // SpaceLevel switches input off while it preloads the sector.
    public bool UpdateInputManager { get; set; }

    protected Flag IsStarted
    {
        get { return isStarted; }
    }

    public Flag IsLoaded
    {
        get { return isStarted; }
    }

    protected abstract void AddLoadingScreenDependencies();

    protected virtual void Awake()
    {
        instance = this;
    }

    public virtual void Initialize(LevelProfile levelProfile)
    {
        guiManager = new GUIManager();
        // Every level has the console panel; Game.Console finds it here.
        guiManager.AddPanel(new Console());
        inputManager = new InputManager();
        tooltipManager = new Gui.Tooltips.GuiAdvancedTooltipManager();
        cutsceneManager = global::CutsceneManager.Instance;
        UpdateInputManager = true;

        // The views that serve an in-game level's own windows live as long as the level; the
        // session's views are attached once by FacadeFactory.
        if (IsIngameLevel)
        {
            FacadeFactory.GetInstance().AttachView(new ShopMediator());
        }
    }

    private void OnLevelStarted()
    {
        Log.Add("Level started: " + GetType().Name);
        FacadeFactory.GetInstance().SendMessage(Message.LevelStarted, this);
    }

    // Runs after Initialize, so the dependencies a level creates there (SpaceLevel's preloader) exist.
    protected virtual void Start()
    {
        AddLoadingScreenDependencies();
        IsStarted.AddHandler(OnLevelStarted);
        IsStarted.Set();
        if (Camera.main != null)
        {
            Camera.main.nearClipPlane = NearClipPlane;
            Camera.main.farClipPlane = FarClipPlane;
        }
    }

    protected virtual void Update()
    {
        if (guiManager != null)
        {
            guiManager.Update();
        }
        if (tooltipManager != null)
        {
            tooltipManager.Update();
        }
        if (inputManager != null && UpdateInputManager)
        {
            inputManager.UpdateInputs();
        }
    }

    protected virtual void LateUpdate()
    {
        if (guiManager != null)
        {
            guiManager.LateUpdate();
        }
    }

    protected virtual void OnGUI()
    {
        if (guiManager != null && guiManager.IsRendered)
        {
            guiManager.Draw();
        }
    }

    public virtual bool ConsoleCommand(string message)
    {
        // The base level knows no commands of its own; the console reports the line as unknown.
        return false;
    }

    public virtual void CheckSystemButtons(SystemButtonWindow systemButtons)
    {
        systemButtons.ShowGuild(IsIngameLevel);
        systemButtons.ShowJournal(IsIngameLevel);
        systemButtons.ShowHold(IsIngameLevel);
    }

    public bool IsBattlespaceAvailable()
    {
        // Battlespaces are entered through the zones browser, so they are open while zones are.
        ZonesDataProvider zones = (ZonesDataProvider)FacadeFactory.GetInstance().FetchDataProvider("ZonesDataProvider");
        return IsIngameLevel && zones != null && zones.HasZones;
    }

    public ItemList GetCountableListForShip(int tier)
    {
        if (shop == null)
        {
            return null;
        }
        // Ammunition of the ship's tier and the tier-free (0) kinds.
        return shop.Filter(item =>
        {
            ItemCountable countable = item as ItemCountable;
            return countable != null && countable.Card.IsLoaded && (countable.Card.Tier == tier || countable.Card.Tier == 0);
        });
    }

    public virtual void OnQuit()
    {
        if (IsIngameLevel)
        {
            FacadeFactory.GetInstance().DetachView(ShopMediator.NAME);
        }
        if (instance == this)
        {
            instance = null;
        }
    }

    protected virtual void OnDestroy()
    {
        OnQuit();
    }
}
