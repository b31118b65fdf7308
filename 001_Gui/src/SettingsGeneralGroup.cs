/*
 * Base for an options page. A subclass lists its settings in CoveredSettings and registers one
 * OptionsElement per setting in controls, usually in Awake. Init then seeds each control with its
 * current value and gives it the page's change callback. RestoreDefaultSettings copies the
 * defaults for just these settings.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SettingsGeneralGroup : MonoBehaviour {
    public OnSettingChanged OnSettingChanged;

    private readonly List<UserSetting> coveredSettings = new List<UserSetting>();
    public List<UserSetting> CoveredSettings { get { return coveredSettings; } }

    /// <summary>
    /// The elements that are used on this particular options groups page
    /// </summary>
    protected readonly Dictionary<UserSetting, OptionsElement> controls = new Dictionary<UserSetting, OptionsElement>();

    public void RestoreDefaultSettings(UserSettings userSettings) {
        var defaults = UserSettings.DefaultSettings;

        foreach (var setting in coveredSettings) {
            userSettings.Set(setting, defaults.Get(setting));
        }
    }

    public void Init(UserSettings givenSetting) {
        foreach (var setting in CoveredSettings) {
            // Throws KeyNotFoundException if a setting was added to CoveredSettings without a
            // control, so both must be registered together.
            var control = controls[setting];

            var value = setting == UserSetting.HudIndicatorColorScheme
                ? OptionsEnumTransformer.BracketColorSchemeWrapped(givenSetting.HudIndicatorColorScheme)
                : givenSetting.Get(setting);

            control.Init(setting, value);

            // This copies the delegate that is current now. Assign OnSettingChanged before Init,
            // or the controls keep the earlier delegate.
            control.OnSettingChanged = this.OnSettingChanged;
        }
    }
}
