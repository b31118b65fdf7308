/*
 * Awake creates fourteen toggle buttons and two percentage sliders, adds each to CoveredSettings
 * and to controls under its setting, and re-lays out the table. Init fills those controls through
 * the base class, then sets up the two drop-downs, which are not put into controls here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Options page with the single video settings: toggle buttons and sliders made here, and the
/// anti-aliasing and fog drop-downs of the prefab, which take their values wrapped.
/// </summary>
public class SettingsVideoAdvanced : SettingsGeneralGroup
{
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private OptionsDropDownElement antiAliasingElement;

    [SerializeField]
    private OptionsDropDownElement fogQualityElement;

    // OptionsVideoContent reads the fullscreen button from here.
    public new Dictionary<UserSetting, OptionsElement> controls
    {
        get { return base.controls; }
    }

    private void Awake()
    {
        var buttons = new List<UserSetting> { UserSetting.Fullscreen, UserSetting.VSync, UserSetting.FramerateCapping, UserSetting.AnisotropicFiltering, UserSetting.HighResModels, UserSetting.HighResTextures, UserSetting.UseProceduralTextures, UserSetting.ShowStarFog, UserSetting.ShowStarDust, UserSetting.ShowGlowEffect, UserSetting.ShowBulletImpactFx, UserSetting.HighQualityParticles, UserSetting.ShowShipSkins, UserSetting.ShowWeaponModules };
        foreach (var setting in buttons)
        {
            CoveredSettings.Add(setting);
            // Dictionary.Add throws on a repeated key, so a setting may appear only once across
            // both lists.
            controls.Add(setting, NguiWidgetFactory.Options.CreateButtonElement(content));
        }
        foreach (var setting in new[] { UserSetting.ViewDistance, UserSetting.FlakFieldDensity })
        {
            CoveredSettings.Add(setting);
            var slider = NguiWidgetFactory.Options.CreateSliderElement(content);
            slider.ShowPercentage = true;
            controls.Add(setting, slider);
        }
        // Repositions after all elements exist so the table lays out the new rows.
        content.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Hides the base Init; a call through a SettingsGeneralGroup reference runs only the base
    /// version and leaves the drop-downs uninitialised.
    /// </summary>
    public new void Init(UserSettings settings)
    {
        base.Init(settings);
        // The stored value must be a boxed int here and a boxed FogQualityLevel below, or the
        // unboxing casts throw.
        InitDropDown(antiAliasingElement, UserSetting.AntiAliasing, OptionsEnumTransformer.AntiAliasingWrapped((int)settings.Get(UserSetting.AntiAliasing)));
        InitDropDown(fogQualityElement, UserSetting.FogQuality, OptionsEnumTransformer.FogQualityWrapped((FogQualityLevel)settings.Get(UserSetting.FogQuality)));
    }

    private void InitDropDown(OptionsDropDownElement element, UserSetting setting, OptionsEnumWrapper value)
    {
        element.Init(setting, value);
        // Choices made in the drop-down are reported to the page's OnSettingChanged.
        element.OnSettingChanged = OnSettingChanged;
    }
}
