/*
 * Keeps one options page's settings and a changed flag: ChangeSetting writes into the stored
 * settings and sets the flag, while Apply and Undo call the injected delegates and clear it.
 * UpdateSettings and InjectDelegates must run first, because these calls use both fields without
 * checking them.
 */
using UnityEngine;

public abstract class OptionsContent : MonoBehaviour
{
    protected OnSettingsApply ApplySettings;
    protected OnSettingsUndo RevertSettings;

    protected UserSettings settings;
    public bool changed;

    public abstract void RestoreDefaultSettings();

    public virtual void UpdateSettings(UserSettings settings)
    {
        this.settings = settings;
    }

    public void InjectDelegates(OnSettingsApply ApplySettings, OnSettingsUndo RevertSettings)
    {
        this.ApplySettings = ApplySettings;
        this.RevertSettings = RevertSettings;
    }

    public virtual void Apply()
    {
        ApplySettings(settings);
        changed = false;
    }

    public virtual void ChangeSetting(UserSetting setting, object value)
    {
        settings.Set(setting, value);
        changed = true;
    }

    public virtual void Undo()
    {
        RevertSettings();
        changed = false;
    }
}
