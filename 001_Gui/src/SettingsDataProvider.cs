/*
 * Each change goes through ChangeSetting or ApplySettings: the value is stored in CurrentSettings,
 * then Propagate passes it on and Save may follow. Register has to run before any setting changes,
 * because Propagate sends through the facade it stores. Receivers are added by message and get the
 * full settings at once.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Facade;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

/// <summary>
/// Keeps the player's settings and key bindings, hands them to the settings receivers and sends
/// them to the server through SettingProtocol. Its messages reach it through the action it
/// registers.
/// </summary>
public class SettingsDataProvider : IDataProvider
{
    /// <summary>
    /// Key under which Register adds this provider to the facade.
    /// </summary>
    public const string NAME = "SettingsDataProvider";

    // The settings that have a message of their own for the views that follow them.
    private static readonly Dictionary<UserSetting, Message> changeMessages = new Dictionary<UserSetting, Message>
    {
        { UserSetting.CombatGui, Message.SettingChangedCombatGui },
        { UserSetting.SoundVolume, Message.SettingChangedSoundVolume },
        { UserSetting.MusicVolume, Message.SettingChangedMusicVolume },
        { UserSetting.MuteSound, Message.SettingChangedMuteSound },
        { UserSetting.CameraMode, Message.SettingChangedCameraMode },
        { UserSetting.CameraZoom, Message.SettingChangedCameraZoom },
        { UserSetting.ChatShowPrefix, Message.SettingChangedChatShowPrefix },
        { UserSetting.AutoLoot, Message.SettingChangedAutoLoot },
        { UserSetting.ShowPopups, Message.SettingChangedShowPopups },
        { UserSetting.ShowStarDust, Message.SettingChangedStarDust },
        { UserSetting.ShowStarFog, Message.SettingChangedStarFog },
        { UserSetting.ShowGlowEffect, Message.SettingChangedGlowEffect },
        { UserSetting.UseProceduralTextures, Message.SettingChangedUseProceduralTextures },
        { UserSetting.ShowShipSkins, Message.SettingChangedShowShipSkins },
        { UserSetting.ShowWeaponModules, Message.SettingChangedShowModules },
        { UserSetting.HighResModels, Message.SettingChangedHighResModels },
        { UserSetting.ShowFpsAndPing, Message.SettingChangedShowFps },
        { UserSetting.CombatText, Message.SettingChangedCombatText },
        { UserSetting.ShowCutscenes, Message.SettingChangedShowCutscenes },
        { UserSetting.JoystickGamepadEnabled, Message.ToggleJoystickGamepadEnabled },
        { UserSetting.ShowWofConfirmation, Message.WofShowConfirmation }
    };

    // The settings whose readers take them from static switches.
    private static readonly Dictionary<UserSetting, System.Action<object>> switches = new Dictionary<UserSetting, System.Action<object>>
    {
        { UserSetting.Fullscreen, value => Screen.fullScreen = (bool)value },
        { UserSetting.ShowPopups, value => Game.PopupTipManager.ShowPopupTips = (bool)value },
        { UserSetting.ShowExperienceMessages, value => OnScreenNotification.ShowExperienceMessages = (bool)value },
        { UserSetting.ShowAssignmentMessages, value => OnScreenNotification.ShowAssignmentMessages = (bool)value },
        { UserSetting.ShowOutpostMessages, value => OnScreenNotification.ShowOutpostMessages = (bool)value },
        { UserSetting.ShowMiningShipMessages, value => OnScreenNotification.ShowMiningShipMessages = (bool)value },
        { UserSetting.ShowHeavyFightingMessages, value => OnScreenNotification.ShowHeavyFightingMessages = (bool)value },
        { UserSetting.ShowAugmentMessages, value => OnScreenNotification.ShowAugmentMessages = (bool)value },
        { UserSetting.AdvancedFlightControls, value => ShipControlsBase.AdvancedFlightControls = SpaceCameraBase.AdvancedFlightControls = (bool)value },
        { UserSetting.DeadZoneMouse, value => ShipControlsBase.DeadZoneMouseRadiusFactor = (float)value },
        { UserSetting.MouseWheelBinding, value => ShipControlsBase.MouseWheelBinding = SpaceCameraBase.MouseWheel = (MouseWheelBinding)value },
        { UserSetting.DeadZoneJoystick, value => JoystickSetup.DeadZone = (float)value },
        { UserSetting.SensitivityJoystick, value => JoystickSetup.Sensitivity = (float)value },
        { UserSetting.InvertedVertical, value => JoystickSetup.InvertedVertical = (bool)value }
    };

    private readonly List<ISettingsReceiver> receivers = new List<ISettingsReceiver>();
    /// <summary>
    /// Null until Register runs; Propagate dereferences it for settings that have a change message.
    /// </summary>
    private Facade<Message> facade;

    public SettingsDataProvider()
    {
        // Starts from UserSettings.DefaultSettings until LoadSettings or ApplySettings replace the
        // values.
        CurrentSettings = new UserSettings(UserSettings.DefaultSettings);
        InputBinder = new InputBinder();
        InputBinderCache = new InputBinder();
    }

    public UserSettings CurrentSettings { get; private set; }

    public InputBinder InputBinder { get; private set; }

    // The bindings edited in the options window and not saved yet.
    public InputBinder InputBinderCache { get; private set; }

    public void Register(Facade<Message> owner)
    {
        facade = owner;
        owner.AddDataProvider(NAME, this);
        SettingsAction action = new SettingsAction(this);
        // All nine message ids go to one SettingsAction, which chooses its work by switching on
        // the id.
        foreach (Message id in new[] { Message.ChangeSetting, Message.ApplySettings, Message.SaveSettings, Message.LoadSettings, Message.RequestSettings, Message.SetFullscreen, Message.RegisterSettingsReceiver, Message.UnregisterSettingsReceiver, Message.LoadInputBindings })
        {
            owner.RegisterAction(id, action);
        }
    }

    public void WriteServerSavedSettings(BgoProtocolWriter bw)
    {
        // Writes the current settings into the writer SettingProtocol hands in.
        CurrentSettings.Write(bw);
    }

    public void SaveControls(BgoProtocolWriter bw)
    {
        InputBinder.Write(bw);
    }

    /// <summary>
    /// Storing before propagating means a receiver that reads CurrentSettings already sees the new
    /// value; with save false the change stays on the client until a later Save.
    /// </summary>
    private void ChangeSetting(UserSetting setting, object value, bool save)
    {
        CurrentSettings.Set(setting, value);
        Propagate(setting, value);
        if (save)
        {
            Save();
        }
    }

    /// <summary>
    /// Null keeps the current object and only pushes its values out again, which LoadSettings
    /// relies on after reading into it.
    /// </summary>
    private void ApplySettings(UserSettings settings)
    {
        if (settings != null)
        {
            CurrentSettings = new UserSettings(settings);
        }
        // Loops over a copy of the defined settings, so a setting set during propagation cannot
        // break the enumeration.
        foreach (UserSetting setting in new List<UserSetting>(CurrentSettings.DefinedSettings))
        {
            Propagate(setting, CurrentSettings.Get(setting));
        }
    }

    /// <summary>
    /// Three steps in order: the static switch, every registered receiver, then the facade message.
    /// ShowPopups is in both tables and gets both the switch and SettingChangedShowPopups; VSync is
    /// in neither and reaches only the receivers.
    /// </summary>
    private void Propagate(UserSetting setting, object value)
    {
        System.Action<object> assign;
        if (switches.TryGetValue(setting, out assign))
        {
            // The lambdas unbox, so the value must be the exact type boxed (bool, float or the
            // enum); a boxed double for a float setting throws InvalidCastException.
            assign(value);
        }
        // Iterates a copy, so a receiver that registers or unregisters while handling the call
        // doesn't break the loop.
        foreach (ISettingsReceiver receiver in receivers.ToArray())
        {
            receiver.ReceiveSetting(setting, value);
        }
        Message changeMessage;
        if (changeMessages.TryGetValue(setting, out changeMessage))
        {
            facade.SendMessage(changeMessage, value);
        }
    }

    /// <summary>
    /// Without a protocol the save is skipped and nothing reports it.
    /// </summary>
    private void Save()
    {
        SettingProtocol protocol = SettingProtocol.GetProtocol();
        if (protocol != null)
        {
            protocol.RequestSaveSettings(this);
        }
    }

    private class SettingsAction : Action<Message>
    {
        private readonly SettingsDataProvider provider;

        public SettingsAction(SettingsDataProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Each case casts message or Data to the type it expects; a wrong payload throws
        /// InvalidCastException.
        /// </summary>
        public override void Execute(IMessage<Message> message)
        {
            switch (message.Id)
            {
                case Message.ChangeSetting:
                    ChangeSettingMessage change = (ChangeSettingMessage)message;
                    provider.ChangeSetting(change.Setting, change.Data, change.Save);
                    break;
                case Message.ApplySettings:
                    // The as-cast gives null for any other payload, which then re-propagates and
                    // saves the current settings unchanged.
                    provider.ApplySettings(message.Data as UserSettings);
                    provider.Save();
                    break;
                case Message.SaveSettings:
                    provider.Save();
                    break;
                case Message.LoadSettings:
                    // Reads into the existing settings, propagates them and announces
                    // SettingsLoaded; unlike ApplySettings it does not save.
                    provider.CurrentSettings.Read((BgoProtocolReader)message.Data);
                    provider.ApplySettings(null);
                    OwnerFacade.SendMessage(Message.SettingsLoaded, provider.CurrentSettings);
                    break;
                case Message.RequestSettings:
                    ((ISettingsReceiver)message.Data).ReceiveSettings(provider.CurrentSettings);
                    break;
                case Message.SetFullscreen:
                    // Always saves; the Fullscreen switch sets Screen.fullScreen.
                    provider.ChangeSetting(UserSetting.Fullscreen, (bool)message.Data, true);
                    break;
                case Message.RegisterSettingsReceiver:
                    ISettingsReceiver receiver = (ISettingsReceiver)message.Data;
                    // Adding the same receiver twice makes it receive every change twice; Remove
                    // drops only one of the entries.
                    provider.receivers.Add(receiver);
                    receiver.ReceiveSettings(provider.CurrentSettings);
                    break;
                case Message.UnregisterSettingsReceiver:
                    provider.receivers.Remove((ISettingsReceiver)message.Data);
                    break;
                case Message.LoadInputBindings:
                    provider.InputBinder.Read((BgoProtocolReader)message.Data);
                    // Announces the bindings only after the binder has read them.
                    OwnerFacade.SendMessage(Message.InitInputBindingData);
                    break;
            }
        }
    }
}
