/*
 * Builds a bar of option buttons from a layout resource and gives each button a click action. The
 * system map button opens the 3D sector map, the restock button opens resupply in the character
 * status window, and the galaxy map button shows the galaxy map along with a popup tip. Which
 * buttons are added depends on the current level. The system map button appears only when the
 * regulation card enables the sector map, and the galaxy map button only on a global level. A
 * blinker child marks the system map button, and IsBlinking exposes whether it is shown.
 */
using BsgoEditor.GUIEditor;

public class GUIOptionsButtons : GUIPanel
{
    private GUIButtonNew SystemMap;
    private GUIButtonNew Restock;
    private GUIButtonNew GalaxyMap;
    
    private readonly GUIBlinker Blinker = new GUIBlinker();

    public GUIOptionsButtons()
    {
        var layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Options/options_layout");

        SystemMap = (layout["systemMap"] as JButton).CreateGUIButtonNew(root);
        Restock = (layout["restock"] as JButton).CreateGUIButtonNew(root);
        GalaxyMap = (layout["galaxyMap"] as JButton).CreateGUIButtonNew(root);
                                           
        SystemMap.Handler = () =>
        {
            // Both map handlers do nothing while the GUI manager is not rendered; the restock
            // handler has no such check.
            if (!Game.GUIManager.IsRendered) return;
            FacadeFactory.GetInstance().SendMessage(Message.Show3DSectorMap, true);
            // A click while the blinker is shown also reports the SystemMap control to the story
            // protocol; a click while it is hidden does not.
            if (IsBlinking)
            {
               StoryProtocol.GetProtocol().TriggerControl(StoryProtocol.ControlType.SystemMap);
            }
        };

        Restock.Handler = () =>
        {
            Game.GUIManager.Find<GUICharacterStatusWindow>().OpenRestock();
        };

        GalaxyMap.Handler = () =>
        {
            if (!Game.GUIManager.IsRendered) return;
            Game.GUIManager.Find<GalaxyMapMain>().IsRendered = true;
            Game.PopupTipManager.DisplayPopupTip(Gui.PopupTipType.SectorMap);
        };

        SystemMap.SetTooltip("%$bgo.option_buttons.system_map%", Action.ToggleSystemMap3D);
        Restock.SetTooltip("%$bgo.option_buttons.inflight_resupply%", Action.ToggleWindowInFlightSupply);
        GalaxyMap.SetTooltip("%$bgo.option_buttons.sector_navigation%", Action.ToggleWindowGalaxyMap);

        var regCard = SpaceLevel.GetLevel().Card.regulationCard;
        if (regCard.SectorMapEnabled)
        {
            AddPanel(SystemMap);
        }
        AddPanel(Restock);
        if (SpaceLevel.GetLevel().IsGlobal)
        {
            AddPanel(GalaxyMap);
        }
      
        SystemMap.AddPanel(Blinker);
        // The blinker starts hidden, so no story trigger fires until something sets IsBlinking to
        // true.
        IsBlinking = false;
    }
    

    public bool IsBlinking
    {
        get { return Blinker.IsRendered; }
        set { Blinker.IsRendered = value; }
    }
}
