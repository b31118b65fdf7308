/*
 * Builds the video options page. Awake creates a layout object and loads the quality, advanced and
 * footer prefabs into its three content areas, and the two settings panels report edits through
 * ChangeSetting. Editing any detail setting moves the quality preset to Custom, while picking a
 * preset rewrites the details. Update watches the real fullscreen state so the toggle follows
 * window-mode changes made outside this page.
 */
using System;
using UnityEngine;

public class OptionsVideoContent : OptionsContent
{
    private bool previousIsFullscreen = Screen.fullScreen;
    private UserSettings currentSettings;
    private SettingsVideoQuality settingsVideoQuality;
    private SettingsVideoAdvanced settingsVideoAdvanced;
    private InputBindingFooterButtonBar buttonBar;
    private SettingsVideoLayout layout;
    private InputBindingFooterButtonBar footerButtonBar;

    public void Awake()
    {
        // The layout object takes this object's transform and layer. It must exist before
        // InitContent, which places the panels into layout.ContentArea.
        GameObject layoutObject = new GameObject("layout");
        PositionUtils.CorrectTransform(gameObject, layoutObject);
        layout = layoutObject.AddComponent<SettingsVideoLayout>();
        layoutObject.layer = gameObject.layer;
        InitContent();
        SettingsDataProvider settingsDataProvider = FacadeFactory.GetInstance().FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
        // currentSettings keeps the provider's settings object as it was during Awake and is later
        // used to compare the fullscreen state.
        currentSettings = settingsDataProvider.CurrentSettings;
    }

    public void Update()
    {
        // Screen.fullScreen is checked every frame, but CheckFullscreen runs only on frames where
        // it changed.
        if (previousIsFullscreen != Screen.fullScreen)
        {
            previousIsFullscreen = Screen.fullScreen;
            CheckFullscreen();
        }
    }

    private void CheckFullscreen()
    {
        // The toggle is updated only when the stored setting disagrees with the actual screen
        // mode.
        if (currentSettings.Fullscreen != Screen.fullScreen)
        {
            ((OptionButtonElement)settingsVideoAdvanced.controls[UserSetting.Fullscreen]).toggleButton.IsChecked = Screen.fullScreen;
        }
    }

    public override void UpdateSettings(UserSettings settings)
    {
        base.UpdateSettings(settings);
        settingsVideoQuality.Init(settings);
        settingsVideoAdvanced.Init(settings);
    }

    public override void ChangeSetting(UserSetting setting, object value)
    {
        base.ChangeSetting(setting, value);
        // Changing any of these fourteen detail settings marks the preset as Custom, and both
        // panels are re-initialized so the quality buttons show it.
        if (setting == UserSetting.AntiAliasing || setting == UserSetting.ShowStarFog || setting == UserSetting.ShowStarDust || setting == UserSetting.ShowGlowEffect || setting == UserSetting.ViewDistance || setting == UserSetting.HighResModels || setting == UserSetting.HighResTextures || setting == UserSetting.UseProceduralTextures || setting == UserSetting.ShowBulletImpactFx || setting == UserSetting.FlakFieldDensity || setting == UserSetting.HighQualityParticles || setting == UserSetting.ShowShipSkins || setting == UserSetting.ShowWeaponModules || setting == UserSetting.FogQuality)
        {
            settings.Set(UserSetting.GraphicsQuality, GraphicsQuality.Custom);
            UpdateSettings(settings);
        }
        if (setting == UserSetting.GraphicsQuality)
        {
            // Picking a preset overwrites the detail settings in the working copy, and the panels
            // are refreshed to match.
            GraphicsQuality quality = (GraphicsQuality)(int)value;
            settings.ApplyGraphicPreset(quality);
            UpdateSettings(settings);
        }
        if (setting == UserSetting.Fullscreen)
        {
            // A fullscreen change is also broadcast at once, as well as being recorded through the
            // base change.
            FacadeFactory.GetInstance().SendMessage(Message.SetFullscreen, value);
        }
    }

    /// <summary>
    /// Each prefab goes into its own content area: quality in 0, advanced in 1 and footer in 2. If
    /// AddChild yields null, an exception is thrown and Awake stops.
    /// </summary>
    private void InitContent()
    {
        GameObject qualityPrefab = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/video/SettingsVideoQuality");
        GameObject qualityObject = NGUITools.AddChild(layout.ContentArea[0], qualityPrefab);
        if (qualityObject == null)
        {
            throw new ArgumentNullException("Settings general object failed to load");
        }
        settingsVideoQuality = qualityObject.GetComponent<SettingsVideoQuality>();
        settingsVideoQuality.OnSettingChanged = ChangeSetting;

        GameObject advancedPrefab = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/video/SettingsVideoAdvanced");
        GameObject advancedObject = NGUITools.AddChild(layout.ContentArea[1], advancedPrefab);
        if (advancedObject == null)
        {
            throw new ArgumentNullException("Settings video advanced object failed to load");
        }
        settingsVideoAdvanced = advancedObject.GetComponent<SettingsVideoAdvanced>();
        settingsVideoAdvanced.OnSettingChanged = ChangeSetting;

        GameObject footerPrefab = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/keybinding/InputBindingFooterButtonBar");
        GameObject footerObject = NGUITools.AddChild(layout.ContentArea[2], footerPrefab);
        if (footerObject == null)
        {
            throw new ArgumentNullException("initInputBindingOptionsContent");
        }
        footerButtonBar = footerObject.GetComponent<InputBindingFooterButtonBar>();
        // The footer wires Undo, Apply and the reset dialog, in that order.
        footerButtonBar.SetButtonDelegates(Undo, Apply, ResetDialog);
    }

    /// <summary>
    /// Defaults are restored only if the user confirms the dialog.
    /// </summary>
    private void ResetDialog()
    {
        DialogBoxFactoryNgui.CreateResetSettingsDialogBox(RestoreDefaultSettings);
    }

    /// <summary>
    /// Resets both panels in the working copy, redraws them and applies at once, so a reset cannot
    /// be undone with Undo.
    /// </summary>
    public override void RestoreDefaultSettings()
    {
        settingsVideoAdvanced.RestoreDefaultSettings(settings);
        settingsVideoQuality.RestoreDefaultSettings(settings);
        UpdateSettings(settings);
        Apply();
    }
}
