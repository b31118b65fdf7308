/*
 * Holds the full-screen galaxy map window: background, legend, the sectors layout, progress
 * display, timer and close button. Showing or hiding it through IsRendered also starts or stops
 * the galaxy subscription and reselects the current sector. Other code reaches the single instance
 * through Game.GUIManager.Find, both in the static JumpActive property and in the display-update
 * coroutine. Key handlers consume input while the window is visible and route jump keys to
 * JumpActionsHandler.
 */
using Gui;
using UnityEngine;

public class GalaxyMapMain : GuiPanel
{
    public delegate void UpdateDisplayCallback(GalaxyMapMain mapMain);

    private const uint UPDATE_GALAXY_MAP_DISPLAY_TIMEOUT_SEC = 60;

    private readonly GalaxyMapLegend legend = new GalaxyMapLegend();
    private readonly GalaxyMapSectorsLayout layout = new GalaxyMapSectorsLayout();
    private readonly GalaxyMapRcpProgress progress = new GalaxyMapRcpProgress();
    private readonly GuiButton exitButton = new GuiButton("%$bgo.common.close%");
    private readonly ShowGalaxyMapAction showGalaxyMapAction = new ShowGalaxyMapAction();
    private readonly GuiColoredBox blackScreen = new GuiColoredBox(Color.black);

    public bool isJumpActive = false;
    public bool IsSystemMap3DShown = false;

    public GalaxyMapMain()
    {
        // The window starts disabled and mouse-transparent, centred and shifted up by 20 pixels.
        // Its size comes from the background texture.
        enabled = false;
        MouseTransparent = true;
        Align = Align.MiddleCenter;
        PositionY = -20;

        GuiImage bgrnd = new GuiImage("GUI/GalaxyMap/background");
        Size = bgrnd.Size;
        exitButton.Pressed = ToggleIsRendered;
        exitButton.Size = new Vector2(100, 20);

        // A 3000-pixel black box behind the background darkens the surrounding screen.
        blackScreen.Size = new Vector2(3000, 3000);
        AddChild(blackScreen, Align.MiddleCenter);
        AddChild(bgrnd, Align.MiddleCenter);
        
        GuiLabel nebula = new GuiLabel("%$bgo.galaxy_map.nebula%", Options.FontBGM_BT, 20);
        nebula.OverlayColor = Tools.Color(128, 128, 128);
        AddChild(nebula, new Vector2(34, 56));
        
        AddChild(legend, Align.UpRight, new Vector2(-20, 67));
        AddChild(layout, Align.MiddleCenter, new Vector2(0, 21));
        AddChild(progress, Align.UpLeft, new Vector2(10, 5));
        AddChild(new Gui.Timer(1));
        AddChild(exitButton, Align.UpRight, new Vector2(-27, 15));
        // The map toggles only while the GUI is shown. It also needs either no space level, or a
        // global level that is neither battlespace nor tournament while the 3D system map is
        // closed.
        RegisterHotKey(Action.ToggleWindowGalaxyMap, () =>
        {
            if(!Game.GUIManager.IsRendered)
                return;
            var spaceLevel = SpaceLevel.GetLevel();
            if (spaceLevel == null ||
                (spaceLevel.IsGlobal && !IsSystemMap3DShown && !spaceLevel.IsBattlespace && !spaceLevel.IsTournament))
            {
                ToggleIsRendered();
            }
        });
    }

    public override bool IsBigWindow
    {
        get { return true; }
    }

    /// <summary>
    /// Polls once per second for a GalaxyMapMain whose layout is loaded, for at most 60 checks. The
    /// wait follows each check, so success on the first check still delays the callback by one
    /// second. On timeout, it logs and never calls the callback.
    /// </summary>
    private static System.Collections.IEnumerator UpdateGalaxyMapDisplayCoroutine(UpdateDisplayCallback callback)
    {
        bool ready = false;
        uint timeoutCounter = 0;
        GalaxyMapMain mapMain = null;
        while (!ready && timeoutCounter < UPDATE_GALAXY_MAP_DISPLAY_TIMEOUT_SEC)
        {
            mapMain = Game.GUIManager.Find<GalaxyMapMain>();
            ready = mapMain != null && mapMain.IsLayoutLoaded();
            
            ++timeoutCounter;

            yield return new WaitForSeconds(1.0f);
        }
        
        if (!ready)
        {
            Log.Add("Timeout on Update GalaxyMap Display!");
            yield break;
        }

        callback(mapMain);
    }

    public bool IsLayoutLoaded()
    {
        // The layout counts as loaded once its Info is set.
        return layout.Info != null;
    }

    public void RemoveFlagShipImage(uint sectorId)
    {
        // The sector id must exist in the layout, because the result is used without a null check.
        var sectorToRemoveFlagShip = layout.FindSector(sectorId);
        sectorToRemoveFlagShip.RemoveFlagShipImage();
    }


    /// <summary>
    /// Reads and writes the flag on the window instance found by the GUI manager. With no window,
    /// the getter returns false and the setter does nothing.
    /// </summary>
    public static bool JumpActive
    {
        get
        {
            var mapMain = Game.GUIManager.Find<GalaxyMapMain>();
            return mapMain != null && mapMain.isJumpActive;
        }
        set
        {
            var mapMain = Game.GUIManager.Find<GalaxyMapMain>();
            if (mapMain != null)
                mapMain.isJumpActive = value;
        }
    }

    public bool IsSelectedSectorWithinWarpLimit()
    {
        // True only for a selected sector other than the current one (compared by id) that passes
        // CanJump. Both sectors must be set.
        return layout.MyGalaxyMapSector.Desc.Id != layout.SelectedGalaxyMapSector.Desc.Id
               && layout.SelectedGalaxyMapSector.CanJump(layout.MyGalaxyMapSector);
    }

    public uint SelectedId
    {
        // Returns 0 when nothing is selected.
        get { return SelectedGalaxyMapSector == null ? 0 : SelectedGalaxyMapSector.Desc.Id; }
    }
    public void ToggleIsRendered()
    {
        IsRendered = !IsRendered;
    }

    public void UpdateMap()
    {
        if(!IsLayoutLoaded())
        {
            UnityEngine.Debug.LogError("Layout not loaded!");
            return;
        }
        // Reselecting the same sector re-runs selection so its displayed data refreshes. It
        // requires the layout to be loaded.
        layout.SelectSector(layout.SelectedGalaxyMapSector);
    }

    public override bool IsRendered
    {
        set
        {
            base.IsRendered = value;

            // Showing the window reselects the current sector and subscribes to galaxy map
            // updates. Hiding it unsubscribes, so updates flow only while the map is visible.
            if (value)
            {
                showGalaxyMapAction.Show();
                layout.SelectSector(layout.SelectedGalaxyMapSector);
                Game.Galaxy.SubscribeGalaxyMap();
            }
            else
            {
                showGalaxyMapAction.Hide();
                Game.Galaxy.UnsubscribeGalaxyMap();
            }
        }
    }

    public override bool MouseUp(float2 position, KeyCode key)
    {
        bool ret = base.MouseUp(position, key);
        // Releasing the mouse anywhere outside the layout and the close button clears the sector
        // selection.
        if (!layout.Contains(position) && !exitButton.Contains(position))
        {
            layout.SelectSector(null);
        }

        return ret;
    }

    public override bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        base.OnKeyDown(keyboardKey, action);
        // Key presses count as handled whenever the window is visible.
        return IsRendered;
    }

    public override bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        // The toggle key is never consumed here and skips the base handler, so the hotkey can
        // still close or open the map.
        if (action == Action.ToggleWindowGalaxyMap)
        {
            return false;
        }

        base.OnKeyUp(keyboardKey, action);

        // Jump start and cancel keys work only when the player is not anchored.
        if (!Game.Me.Anchored)
        {
            if (action == Action.Jump)
            {
                JumpActionsHandler.InitJumpSequence();
            }

            if (action == Action.CancelJump)
            {
                JumpActionsHandler.CancelJumpSequence();
            }
        }

        return IsRendered;
    }

    public GalaxyMapSector SelectedGalaxyMapSector
    {
        get { return layout.SelectedGalaxyMapSector; }
    }
}
