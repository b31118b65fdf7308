/*
 * Connects the options window to the rest of the game through the message bus. OnAfterAttach
 * subscribes to message ids, and ReceiveMessage sends each one to a helper that drives the window
 * or the settings data provider. Key-binding edits collect in InputBinderCache as a pending set.
 * Save merges that set into the live InputBinder and asks the server to store it, revert clears
 * it, and reset restores the live defaults. Handlers other than show and hide use optionsWindow
 * directly, so UiCreated must be handled before them.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsMediator : Bigpoint.Core.Mvc.View.View<Message>
{
    public const string NAME = "OptionsMediator";

    private SettingsDataProvider _settingsDataProvider;
    private OptionsWindowWidget optionsWindow;

    public OptionsMediator() : base(NAME)
    {
    }

    private SettingsDataProvider SettingsDataProvider
    {
        get
        {
            // The provider is fetched once and cached in the backing field, so later reads skip
            // the facade lookup. The explicit cast throws if the registered object is of another
            // type.
            return _settingsDataProvider ?? (_settingsDataProvider = (SettingsDataProvider)FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider"));
        }
    }

    /// <summary>
    /// Only these ids are subscribed. Any other id that reaches ReceiveMessage falls to the default
    /// branch and is logged as a warning.
    /// </summary>
    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.FirstLoginEver);
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.InitInputBindingData);
        AddMessageInterest(Message.ShowOptionsWindow);
        AddMessageInterest(Message.ChangeInputBinding);
        AddMessageInterest(Message.LoadBindingPreset);
        AddMessageInterest(Message.SaveInputBindings);
        AddMessageInterest(Message.RevertInputBindings);
        AddMessageInterest(Message.ResetInputBindings);
        AddMessageInterest(Message.SettingsLoaded);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.PlayershipAspectsUpdated);
        AddMessageInterest(Message.ToggleJoystickGamepadEnabled);
    }

    public override void ReceiveMessage(Bigpoint.Core.Mvc.Messaging.IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.FirstLoginEver:
                // On first login the current settings are applied first, and then the HUD
                // indicator colour scheme is pushed as a separate change with isInverted set to
                // true.
                OwnerFacade.SendMessage(Message.ApplySettings);
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.HudIndicatorColorScheme, HudIndicatorColorSchemeMode.FriendOrFoeColors, isInverted: true));
                break;
            case Message.UiCreated:
                CreateView();
                break;
            case Message.InitInputBindingData:
                UpdateBindingOptionsUi(SettingsDataProvider.InputBinder.InputBindings);
                break;
            case Message.ShowOptionsWindow:
                ShowOptionsWindow();
                break;
            case Message.LoadBindingPreset:
                // Data carries the preset as a boxed int, which is unboxed and then converted to
                // the enum.
                LoadPreset((BindingPreset)(int)message.Data);
                break;
            case Message.ChangeInputBinding:
                // Flags the first OptionsContent under the window as changed, so closing the
                // window offers to keep or discard the edit.
                OptionsContent optionsContent = optionsWindow.gameObject.GetComponentInChildren<OptionsContent>();
                if (optionsContent != null)
                {
                    optionsContent.changed = true;
                }
                ChangeInputBinding((InputBindingChangeMessage)message);
                break;
            case Message.SaveInputBindings:
                SaveInputBindings();
                break;
            case Message.RevertInputBindings:
                RevertInputBinding();
                break;
            case Message.ResetInputBindings:
                ResetInputBindings();
                break;
            case Message.SettingsLoaded:
                SetCurrentSettings((UserSettings)message.Data);
                break;
            case Message.LoadNewLevel:
                HideOptionsWindow();
                break;
            case Message.PlayershipAspectsUpdated:
                ShipAspects shipAspects = (ShipAspects)message.Data;
                optionsWindow.SetDogFightStatus(shipAspects.ContainsAspect(ShipAspect.Dogfight));
                break;
            case Message.ToggleJoystickGamepadEnabled:
                optionsWindow.ToggleJoystickGamepadEnabled((bool)message.Data);
                break;
            default:
                Debug.LogWarning("RECEIVE MESSAGE UNKNOWN in OptionsMediator (" + message.Id + ")");
                break;
        }

        // This second switch runs after the first, so listeners get the live InputBinder only
        // after the UI has been refreshed. A save that stops early for lack of changes still sends
        // this message.
        switch (message.Id)
        {
            case Message.InitInputBindingData:
            case Message.SaveInputBindings:
                OwnerFacade.SendMessage(Message.InputBindingDataChanged, (object)SettingsDataProvider.InputBinder);
                break;
        }
    }

    /// <summary>
    /// Loads the window prefab, registers it with the GUI data provider and hands it the apply and
    /// undo callbacks. A missing OptionsWindowWidget is logged but does not stop the steps that
    /// follow.
    /// </summary>
    private void CreateView()
    {
        GameObject windowObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GUI/gui_2013/ui_elements/options/OptionsWindow"));
        optionsWindow = windowObject.GetComponent<OptionsWindowWidget>();
        if (optionsWindow == null)
        {
            Debug.LogError("OptionsWindowWidget was not registered correctly");
        }
        GuiDataProvider guiDataProvider = OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider;
        guiDataProvider.AddWindow(optionsWindow);
        optionsWindow.InjectDelegates(ApplySettings, UndoSettingsChanged);
    }

    /// <summary>
    /// Broadcasts the settings to every listener, then re-injects them so the window rebuilds its
    /// working copy from what was just applied.
    /// </summary>
    private void ApplySettings(UserSettings settings)
    {
        FacadeFactory.GetInstance().SendMessage(Message.ApplySettings, settings);
        SetCurrentSettings(settings);
    }

    /// <summary>
    /// Discards the window's edits by rebuilding its working copy from the provider's stored
    /// CurrentSettings.
    /// </summary>
    private void UndoSettingsChanged()
    {
        SetCurrentSettings(SettingsDataProvider.CurrentSettings);
    }

    private void SetCurrentSettings(UserSettings settings)
    {
        optionsWindow.InjectUserSettings(settings);
    }

    private void HideOptionsWindow()
    {
        if (optionsWindow != null && optionsWindow.IsOpen)
        {
            optionsWindow.Close();
        }
    }

    /// <summary>
    /// Acts as a toggle: an open window closes and a closed one opens. Nothing happens before
    /// CreateView has run.
    /// </summary>
    private void ShowOptionsWindow()
    {
        if (optionsWindow != null)
        {
            if (optionsWindow.IsOpen)
            {
                optionsWindow.Close();
            }
            else
            {
                optionsWindow.Open();
            }
        }
    }

    private void UpdateBindingOptionsUi(System.Collections.Generic.List<IInputBinding> inputBindings)
    {
        optionsWindow.UpdateBindingButtons(inputBindings);
    }

    private void LoadPreset(BindingPreset preset)
    {
        SettingsDataProvider.InputBinderCache.LoadPreset(preset);
        UpdateBindingOptionsUi(SettingsDataProvider.InputBinderCache.InputBindings);
    }

    /// <summary>
    /// An empty cache means there are no pending edits, so it is first seeded with the live
    /// bindings to hold a full set. Colliding bindings are then cleared before the new binding is
    /// written, and the UI shows the cache.
    /// </summary>
    private void ChangeInputBinding(InputBindingChangeMessage changeMessage)
    {
        if (SettingsDataProvider.InputBinderCache.InputBindings.Count == 0)
        {
            SettingsDataProvider.InputBinderCache.MergeWith(SettingsDataProvider.InputBinder.InputBindings);
        }
        SettingsDataProvider.InputBinderCache.UnbindCollidingBindings(changeMessage.BindingNew);
        SettingsDataProvider.InputBinderCache.UpdateInputBinding(changeMessage.BindingNew);
        UpdateBindingOptionsUi(SettingsDataProvider.InputBinderCache.InputBindings);
    }

    /// <summary>
    /// Clearing the cache drops every pending edit, and the buttons go back to showing the live
    /// bindings.
    /// </summary>
    private void RevertInputBinding()
    {
        SettingsDataProvider.InputBinderCache.InputBindings.Clear();
        UpdateBindingOptionsUi(SettingsDataProvider.InputBinder.InputBindings);
    }

    /// <summary>
    /// An empty cache means nothing was edited, so nothing is merged or sent. Otherwise the edits
    /// are merged into the live binder, saved through the protocol, and the cache is emptied so the
    /// next edit seeds again.
    /// </summary>
    private void SaveInputBindings()
    {
        if (SettingsDataProvider.InputBinderCache.InputBindings.Count == 0)
        {
            Debug.LogWarning("There are no changed Keys. Abort Saving");
            return;
        }
        SettingsDataProvider.InputBinder.MergeWith(SettingsDataProvider.InputBinderCache.InputBindings);
        SettingProtocol.GetProtocol().RequestSaveKeys(SettingsDataProvider);
        SettingsDataProvider.InputBinderCache.InputBindings.Clear();
        UpdateBindingOptionsUi(SettingsDataProvider.InputBinder.InputBindings);
    }

    /// <summary>
    /// Drops pending edits, resets the live binder to defaults, saves at once and redraws the
    /// buttons. No confirmation is asked at this point.
    /// </summary>
    private void ResetInputBindings()
    {
        SettingsDataProvider.InputBinderCache.InputBindings.Clear();
        SettingsDataProvider.InputBinder.ResetToDefaults(0);
        SettingProtocol.GetProtocol().RequestSaveKeys(SettingsDataProvider);
        UpdateBindingOptionsUi(SettingsDataProvider.InputBinder.InputBindings);
    }
}
