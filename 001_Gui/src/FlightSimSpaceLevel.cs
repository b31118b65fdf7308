/// <summary>
/// Space level whose Start does nothing and whose Update only polls input; Initialize ignores its
/// profile and creates fresh GUI, input and tooltip managers.
/// </summary>
public class FlightSimSpaceLevel : SpaceLevel
{
    protected override void Start()
    {
    }

    protected override void Update()
    {
        inputManager.UpdateInputs();
    }

    public override void Initialize(LevelProfile levelProfile)
    {
        guiManager = new GUIManager();
        inputManager = new InputManager();
        tooltipManager = new Gui.Tooltips.GuiAdvancedTooltipManager();
        cutsceneManager = global::CutsceneManager.Instance;
        cardGuid = 1;
    }
}
