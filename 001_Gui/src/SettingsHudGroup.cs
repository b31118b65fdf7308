/*
 * Same contract as SettingsGeneralGroup: subclasses fill CoveredSettings and controls, Init pushes
 * current values and the OnSettingChanged delegate into each control, and RestoreDefaultSettings
 * writes defaults for just these settings.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SettingsHudGroup : MonoBehaviour {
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
            // A covered setting with no registered control makes this lookup throw.
            var control = controls[setting];

            // Only the color scheme is read through its typed property and wrapped by
            // OptionsEnumTransformer; every other setting uses the generic Get.
            var value = setting == UserSetting.HudIndicatorColorScheme
                ? OptionsEnumTransformer.BracketColorSchemeWrapped(givenSetting.HudIndicatorColorScheme)
                : givenSetting.Get(setting);

            control.Init(setting, value);

            control.OnSettingChanged = this.OnSettingChanged;
        }
    }
}
