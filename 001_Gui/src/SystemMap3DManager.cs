/*
 * Creates and coordinates the system map's views: window, camera, icons and grid. Awake builds all
 * of them, hides them and sizes the grid and camera from the sector. Setting IsSectorMapShown
 * drives every view through its map or game transition, toggles ship controls and star fog, and
 * informs the galaxy map. User settings reach every view through PropagateSetting, and the manager
 * also keeps the transition mode and star fog flag for itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SystemMap3D manager class
/// </summary>
public class SystemMap3DManager : MonoBehaviour, ISettingsReceiver
{
    private SystemMap3DCameraView cameraView;
    private SystemMap3DWindowViewUi windowView;
    private SystemMap3DIconView iconView;
    private SystemMap3DGridView gridView;

    /// <summary>
    /// Views are called in registration order (window, camera, icon, grid) for every transition,
    /// setting and destroy.
    /// </summary>
    private List<ISystemMap3DView> views;

    private bool isStarFogActivated;
    private bool _isSectorMapShown;

    private SystemMap3D.TransitionMode transitionModeOption = SystemMap3D.TransitionMode.Smooth;

    private void Awake()
    {
        views = new List<ISystemMap3DView>();

        // The icon view's Create asks this manager for nothing during setup, so the creation order
        // only sets call order.
        windowView = RegisterView(SystemMap3DWindowViewUi.Create(this)) as SystemMap3DWindowViewUi;
        cameraView = RegisterView(SystemMap3DCameraView.Create(this)) as SystemMap3DCameraView;
        iconView = RegisterView(SystemMap3DIconView.Create(this)) as SystemMap3DIconView;
        gridView = RegisterView(SystemMap3DGridView.Create(this)) as SystemMap3DGridView;

        // Everything starts hidden until the first time IsSectorMapShown becomes true.
        foreach (ISystemMap3DView view in views)
        {
            view.IsRendered = false;
        }

        float2 sectorSize = SpaceLevel.GetLevel().GetSectorSize();
        SetSectorSize(sectorSize);

        // Settings are requested only once the level has loaded; they then come back through
        // ReceiveSettings.
        GameLevel.Instance.IsLoaded.AddHandler(delegate()
	    {
            FacadeFactory.GetInstance().SendMessage(Message.RequestSettings, this);
        });
    }

    private void Update()
    {
        // OR-assignment only raises the flag while the map is shown and never clears a value set
        // elsewhere this frame.
        GUIManager.MouseOverAnyOldGuiElement |= IsSectorMapShown;
    }

    private ISystemMap3DView RegisterView(ISystemMap3DView view)
    {
        views.Add(view);
        return view;
    }

    public void Destroy()
    {
        foreach (ISystemMap3DView view in views)
        {
            view.Destroy();
        }
    }

    private void SetSectorSize(float2 sectorSize)
    {
        // The larger sector axis is used for both the grid and the camera; for example, 8000 by
        // 6000 gives 8000.
        float maxExtend = Mathf.Max(sectorSize.x, sectorSize.y);
        gridView.SetDiameter(maxExtend);
        cameraView.SetSectorSize(maxExtend);
    }

    public void ShutDownImmediately()
    {
        // The mode is switched to Instant just for this one hide, then restored, so the player's
        // chosen mode still applies to later transitions.
        SystemMap3D.TransitionMode realTransitionModeOption = transitionModeOption;

        transitionModeOption = SystemMap3D.TransitionMode.Instant;
        IsSectorMapShown = false;

        transitionModeOption = realTransitionModeOption;
    }

    #region Views

    public bool IsSectorMapShown
    {
        get
        {
            return _isSectorMapShown;
        }

        set
        {
            bool isStateChange = value != _isSectorMapShown;

            // Repeated assignments of the same value are ignored, so views never get duplicate
            // transitions.
            if (!isStateChange)
            {
                return;
            }

            _isSectorMapShown = value;

            if (_isSectorMapShown)
            {
                TransitionToMap();
            }
            else
            {
                TransitionToGame();
            }

            SpaceLevel.GetLevel().ShipControls.SectorMapControlsEnabled = _isSectorMapShown;
            // Star fog is on only while the map is hidden and the star fog setting is enabled.
            FacadeFactory.GetInstance().SendMessage(Message.SettingChangedStarFog, !_isSectorMapShown && isStarFogActivated);

            var galaxyMap = Game.GUIManager.Find<GalaxyMapMain>();

            if (galaxyMap != null)
            {
                galaxyMap.IsSystemMap3DShown = _isSectorMapShown;
            }
        }
    }

    public SystemMap3DWindowViewUi WindowView
    {
        get { return windowView; }
    }

    public SystemMap3DIconView IconView
    {
        get { return iconView; }
    }

    public SystemMap3DCameraView CameraView
    {
        get { return cameraView; }
    }

    public SystemMap3DGridView GridView
    {
        get { return gridView; }
    }

    private void TransitionToMap()
    {
        TransitionToMap(transitionModeOption);
    }

    private void TransitionToMap(SystemMap3D.TransitionMode transitionModeParam)
    {
        foreach (ISystemMap3DView view in views)
        {
            view.TransitionToMap(transitionModeParam);
        }
    }

    private void TransitionToGame()
    {
        TransitionToGame(transitionModeOption);
    }

    private void TransitionToGame(SystemMap3D.TransitionMode transitionModeParam)
    {
        foreach (ISystemMap3DView view in views)
        {
            view.TransitionToGame(transitionModeParam);
        }
    }

    public void TransitionToGameFinished()
    {
        foreach (ISystemMap3DView view in views)
        {
            view.OnTransitionToGameFinished();
        }
    }

    #endregion

    #region UserSettings

    public void PropagateSetting(UserSetting setting, object data)
    {
        foreach (ISystemMap3DView view in views)
        {
            view.ApplySetting(setting, data);
        }

        // Views receive the setting first; the manager then updates its own copy of the transition
        // mode and the star fog flag.
        switch (setting)
        {
            case UserSetting.SystemMap3DTransitionMode:
                // The transition mode arrives boxed as a byte, so it must be unboxed to byte
                // before the enum cast.
                transitionModeOption = (SystemMap3D.TransitionMode)(byte)data;
                break;
            case UserSetting.ShowStarFog:
                isStarFogActivated = (bool)data;
                break;
        }

    }

    public void ReceiveSettings(UserSettings userSettings)
    {
        foreach (UserSetting definedSetting in userSettings.DefinedSettings)
        {
            ReceiveSetting(definedSetting, userSettings.Get(definedSetting));
        }
    }

    public void ReceiveSetting(UserSetting userSetting, object data)
    {
        PropagateSetting(userSetting, data);
    }

    #endregion
}
