/*
 * Hosts five option tabs in one window. The mediator first injects the callbacks and then the
 * settings. InjectUserSettings builds a single UserSettings from the given one and hands that
 * object to every tab, so all tabs edit the same instance. Closing goes through a check for
 * unsaved changes. Opening and closing hide or show the HUD indicator canvas and announce the
 * change on the message bus.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsWindowWidget : ContentWindowWidget
{
    [SerializeField]
    private OptionsCreditContent creditsContent;
    [SerializeField]
    private OptionsGeneralContent generalContent;
    [SerializeField]
    private OptionsHudContent hudContent;
    [SerializeField]
    private OptionsControlsKeyboardContent controlsKeyboardContent;
    [SerializeField]
    private OptionsControlsJoystickContent controlsJoystickContent;
    [SerializeField]
    private OptionsVideoContent videoContent;
    private UserSettings workingCopy;
    [SerializeField]
    private UILabel creditsLabel;
    [SerializeField]
    private UILabel generalLabel;
    [SerializeField]
    private UILabel hudLabel;
    [SerializeField]
    private UILabel controlsLabel;
    [SerializeField]
    private UILabel videoLabel;

    public OptionsWindowWidget()
    {
        type = WindowTypes.OptionsWindow;
    }

    public override void Start()
    {
        base.Start();
        // The version label is searched from the root transform, not only within this window. If
        // it is not found, the label is left alone.
        Transform versionTransform = Utils.FindChildWithString(transform.root, "VersionLabel");
        if (versionTransform != null)
        {
            UILabel versionLabel = versionTransform.GetComponent<UILabel>();
            versionLabel.text = Game.Revision;
        }
        TitleBar.TitleLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.windowtitle%").ToUpper();
        OnScreenResize();
    }

    public override void OnScreenResize()
    {
        PositionUtils.CenterWindowHorizontally(this);
    }

    /// <summary>
    /// Only the first OptionsContent found under the window is checked. If it has changes, the
    /// dialog either applies and closes or undoes and closes, and otherwise the window closes at
    /// once.
    /// </summary>
    private void CheckForUnsavedChanges()
    {
        OptionsContent options = gameObject.GetComponentInChildren<OptionsContent>();
        if (options != null && options.changed)
        {
            DialogBoxFactoryNgui.CreateUnsavedChangesDialogBox(() =>
            {
                options.Apply();
                Close();
            }, () =>
            {
                options.Undo();
                Close();
            });
            return;
        }
        Close();
    }

    /// <summary>
    /// The keyboard and joystick tabs both receive the same binding list.
    /// </summary>
    internal void UpdateBindingButtons(List<IInputBinding> list)
    {
        controlsKeyboardContent.UpdateBindingButtons(list);
        controlsJoystickContent.UpdateBindingButtons(list);
    }

    public void InjectUserSettings(UserSettings settings)
    {
        // A new UserSettings is built from the given one and shared by every tab. Edits stay in it
        // until a tab applies them.
        workingCopy = new UserSettings(settings);
        generalContent.UpdateSettings(workingCopy);
        hudContent.UpdateSettings(workingCopy);
        controlsKeyboardContent.UpdateSettings(workingCopy);
        controlsJoystickContent.UpdateSettings(workingCopy);
        videoContent.UpdateSettings(workingCopy);
    }

    public void InjectDelegates(OnSettingsApply applySettings, OnSettingsUndo undoSettingsChanged)
    {
        // The close button is rerouted to the unsaved-changes check, so its default close is
        // skipped.
        CloseButton.handleClick = CheckForUnsavedChanges;
        generalContent.InjectDelegates(applySettings, undoSettingsChanged);
        hudContent.InjectDelegates(applySettings, undoSettingsChanged);
        // The controls tabs take their callbacks through InjectSettingDelegates rather than
        // InjectDelegates.
        controlsKeyboardContent.InjectSettingDelegates(applySettings, undoSettingsChanged);
        controlsJoystickContent.InjectSettingDelegates(applySettings, undoSettingsChanged);
        videoContent.InjectDelegates(applySettings, undoSettingsChanged);
    }

    internal void SetDogFightStatus(bool p)
    {
        controlsKeyboardContent.SetDogFightStatus(p);
    }

    internal void ToggleJoystickGamepadEnabled(bool p)
    {
        controlsJoystickContent.ToggleJoystickGamepadEnabled(p);
    }

    public override void OnWindowOpen()
    {
        base.OnWindowOpen();
        SettingsDataProvider settingsDataProvider = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
        // If CurrentSettings is null, the joystick and gamepad part is shown as disabled.
        ToggleJoystickGamepadEnabled(settingsDataProvider.CurrentSettings != null && settingsDataProvider.CurrentSettings.JoystickGamepadEnabled);
        // HUD indicators are hidden while the window is open and enabled again in OnWindowClose.
        UguiTools.EnableCanvas(BsgoCanvas.HudIndicators, false);
        FacadeFactory.GetInstance().SendMessage(Message.OptionsWindowOpened);
    }

    public override void OnWindowClose()
    {
        base.OnWindowClose();
        UguiTools.EnableCanvas(BsgoCanvas.HudIndicators, true);
        FacadeFactory.GetInstance().SendMessage(Message.OptionsWindowClosed);
    }

    public override void ReloadLanguageData()
    {
        base.ReloadLanguageData();
        // Tab captions are resolved from localization keys, so a language change relabels them.
        creditsLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.credits%");
        generalLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.general%");
        hudLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.hud%");
        controlsLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.control%");
        videoLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.video%");
    }
}
