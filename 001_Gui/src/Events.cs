/// <summary>
/// Declares callback signatures: space-object notifications tagged by SpaceObjectEvent, setting
/// changes, apply and undo, message-box close results, bare signals, and missile detection or loss
/// by index.
/// </summary>
public delegate void SpaceObjectEventHandler(SpaceObject obj, SpaceObjectEvent notification);

public delegate void OnSettingChanged(UserSetting setting, object value);

public delegate void OnSettingsApply(UserSettings settings);

public delegate void OnSettingsUndo();

public delegate void OnMessageBoxClose(MessageBoxActionType actionType);

public delegate void SignalHandler();

public delegate void MissileDetectedEventHandler(Missile missile);

public delegate void MissileLostEventHandler(int index);
