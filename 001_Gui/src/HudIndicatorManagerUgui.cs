using UnityEngine;

/// <summary>
/// The HUD indicators drawn on the uGUI HUD indicator canvas; there is one manager for the space
/// level that is running.
/// </summary>
public class HudIndicatorManagerUgui : HudIndicatorManagerBase
{
    private const string IndicatorPrefab = "HudIndicators/HudIndicatorUgui";

    public static HudIndicatorManagerUgui CurrentManager { get; private set; }

    public static HudIndicatorManagerUgui CreateInstance()
    {
        CurrentManager = new HudIndicatorManagerUgui();
        return CurrentManager;
    }

    public override bool IsRendered
    {
        get { return base.IsRendered; }
        set
        {
            base.IsRendered = value;
            UguiTools.EnableCanvas(BsgoCanvas.HudIndicators, value);
        }
    }

    protected override HudIndicatorBase NewIndicator(ISpaceEntity target)
    {
        GameObject prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/" + IndicatorPrefab);
        if (prefab == null)
        {
            Debug.LogError("HUD indicator prefab " + IndicatorPrefab + " is missing.");
            return null;
        }
        return UguiTools.CreateChild<HudIndicatorBase>(prefab, UguiTools.GetCanvas(BsgoCanvas.HudIndicators).transform);
    }
}
