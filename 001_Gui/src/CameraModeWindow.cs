/*
 * Shows a row of camera-mode buttons and turns clicks and camera hotkeys into ChangeSettingMessage
 * requests sent through the facade; the window never changes the camera itself.
 * SetSupportedCameraModes decides which buttons are visible. It also supplies the list that
 * OnCameraModeChanged and the ToggleCamera hotkey index into, so it must run before either does
 * anything useful. OnCameraModeChanged is the only path that moves the selected highlight, so the
 * highlight follows the setting change rather than the click. Update repositions the window every
 * frame beside the system button bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CameraModeWindow : MonoBehaviour, IGUIRenderable, InputListener
{
    public SystemButton chaseCamButton;
    public SystemButton noseCamButton;
    public SystemButton freeCamButton;
    public SystemButton targetCamButton;

    public bool IsBlinking
    {
        get; set;
    }

    private RectTransform rectTransform;
    private RectTransform anchor;

    /// <summary>
    /// Ordered list of the modes offered in the current context; null until SetSupportedCameraModes
    /// runs, and OnCameraModeChanged does nothing while it is null.
    /// </summary>
    private List<SpaceCameraBase.CameraMode> supportedCameraModes;
    /// <summary>
    /// Index into supportedCameraModes of the current mode, used as the starting point for
    /// ToggleCamera cycling.
    /// </summary>
    private int mode;
    private readonly Dictionary<SpaceCameraBase.CameraMode, SystemButton> modeToButtonMap = new Dictionary<SpaceCameraBase.CameraMode, SystemButton>();

    private void Awake()
    {
        InitButtonHandlers();

        modeToButtonMap.Add(SpaceCameraBase.CameraMode.Chase, chaseCamButton);
        modeToButtonMap.Add(SpaceCameraBase.CameraMode.Free, freeCamButton);
        modeToButtonMap.Add(SpaceCameraBase.CameraMode.Nose, noseCamButton);
        modeToButtonMap.Add(SpaceCameraBase.CameraMode.Target, targetCamButton);
        // This runs before any supported list is set, in which case OnCameraModeChanged returns at
        // once and no button is marked selected yet.
        OnCameraModeChanged(SpaceCameraBase.CameraMode.Chase);
    }

    private void InitButtonHandlers()
    {
        // Each handler only requests the setting change; the button highlight moves later, when
        // OnCameraModeChanged is called with the new mode.
        noseCamButton.OnClicked = delegate
        {
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Nose, true));
        };

        chaseCamButton.OnClicked = delegate
        {
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Chase, true));
        };

        freeCamButton.OnClicked = delegate
        {
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Free, true));
            // When the free camera button is blinking as a story prompt, pressing it also reports
            // the Camera control to StoryProtocol.
            if (IsBlinking)
                StoryProtocol.GetProtocol().TriggerControl(StoryProtocol.ControlType.Camera);
        };

        targetCamButton.OnClicked = delegate
        {
            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Target, true));
        };
    }

    public void SetSupportedCameraModes(List<SpaceCameraBase.CameraMode> supportedCameraModes)
    {
        // The list reference is stored, so later changes the caller makes to that list affect
        // cycling and selection.
        this.supportedCameraModes = supportedCameraModes;
        ToggleSupportedCameraModes();
        ReloadLanguageData();
    }

    private void ToggleSupportedCameraModes()
    {
        // All four buttons are hidden first so modes dropped from a previous list disappear; a
        // mode not in modeToButtonMap would throw KeyNotFoundException at the indexer below.
        foreach (SystemButton button in modeToButtonMap.Values)
        {
            button.SetVisible(false);
        }

        foreach (SpaceCameraBase.CameraMode cameraMode in supportedCameraModes)
        {
            modeToButtonMap[cameraMode].SetVisible(true);
        }
    }

    public void OnCameraModeChanged(SpaceCameraBase.CameraMode cameraMode)
    {
        if (supportedCameraModes == null)
        {
            return;
        }
        // Finds the first index of the mode: with [Chase, Nose, Free] and Free, mode becomes 2. A
        // mode not in the list leaves mode and the highlight unchanged.
        for (int i = 0; i < supportedCameraModes.Count; i++)
        {
            if (supportedCameraModes[i] == cameraMode)
            {
                mode = i;
                break;
            }
        }
        if (supportedCameraModes.Contains(cameraMode))
        {
            foreach (KeyValuePair<SpaceCameraBase.CameraMode, SystemButton> buttonPair in modeToButtonMap)
            {
                // Only the button whose key matches ends up selected; the rest get Selected false,
                // which restores their normal look through SystemButton.
                buttonPair.Value.Selected = cameraMode == buttonPair.Key;
            }
        }
    }

    private void Update()
    {
        // Both transforms are looked up on the first Update and cached.
        if (rectTransform == null)
        {
            rectTransform = gameObject.GetComponent<RectTransform>();
        }
        if (anchor == null)
        {
            anchor = Game.GUIManager.SystemButtons.GetComponent<RectTransform>();
        }
        // x is the anchor's x minus the anchor width, minus this window's width, plus 60. Example:
        // anchor x -20, anchor width 300 and own width 200 give -20 - 300 - 200 + 60 = -460. Only
        // x changes; y is kept.
        var x = anchor.anchoredPosition.x - anchor.sizeDelta.x - rectTransform.sizeDelta.x + 60;
        rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
    }

    public void ReloadLanguageData()
    {
        // Each tooltip pairs a text key with the hotkey action for the same mode and replaces the
        // button's previous tooltip.
        noseCamButton.SetTooltip("%$bgo.option_buttons.nose_camera_mode% ", Action.NoseCamera);
        freeCamButton.SetTooltip("%$bgo.option_buttons.free_camera_mode% ", Action.FreeCamera);
        chaseCamButton.SetTooltip("%$bgo.option_buttons.chase_camera_mode% ", Action.ChaseCamera);
        targetCamButton.SetTooltip("%$bgo.option_buttons.look_at_target_camera_mode% ", Action.TargetCamera);
    }

    #region InputListener impl

    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public void OnMouseMove(float2 mousePosition)
    {
    }

    public bool OnMouseScrollDown()
    {
        return false;
    }

    public bool OnMouseScrollUp()
    {
        return false;
    }

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        // Returns true for the five camera actions; the mode change itself is sent in OnKeyUp.
        return action == Action.ToggleCamera || action == Action.TargetCamera || action == Action.NoseCamera || action == Action.FreeCamera || action == Action.ChaseCamera;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        switch (action)
        {
            case Action.ToggleCamera:
                // Cycles forward and wraps. With three supported modes and mode 2, ++mode is 3,
                // which is above Count-1 = 2, so mode resets to 0. This needs a non-null,
                // non-empty supportedCameraModes.
                if (++mode > supportedCameraModes.Count-1)
                {
                    mode = 0;
                }
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, supportedCameraModes[mode], true));
                break;

            case Action.TargetCamera:
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Target, true));
                break;

            case Action.NoseCamera:
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Nose, true));
                break;

            case Action.FreeCamera:
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Free, true));
                break;

            case Action.ChaseCamera:
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Chase, true));
                break;
            default:
                // Any other action returns false, reporting it as not handled here.
                return false;
        }

        return true;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }

    public bool HandleMouseInput
    {
        get { return false; }
    }

    public bool HandleKeyboardInput
    {
        // Only keyboard input is routed to this window; the mouse and joystick handlers are empty
        // and return false.
        get { return true; }
    }

    public bool HandleJoystickAxesInput
    {
        get { return false; }
    }

    #endregion

    #region IGUIRenderable impl

    public bool IsRendered
    {
        // The rendered state is the GameObject's active flag, so hiding the window also stops
        // Update from running.
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public bool IsBigWindow
    {
        get { return false; }
    }

    #endregion

}
