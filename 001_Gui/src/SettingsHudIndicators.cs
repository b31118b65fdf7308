/*
 * HUD indicator page with two columns. The first block fills content1 with a color scheme radio
 * group loaded from a Resources prefab, eight toggles and three sliders. The second block fills
 * content2 with four more toggles. Each control is registered under its setting, and that setting
 * is appended to CoveredSettings, which the inherited Init and RestoreDefaultSettings walk.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsHudIndicators : SettingsGeneralGroup, ILocalizeable {
    [SerializeField]
    private UILabel optionsHeadlineLabel;

    [SerializeField]
    private GameObject content1;
    [SerializeField]
    private GameObject content2;

    private void Awake() {
        {
            // Its value at Init time comes through the wrapped color scheme that the base class
            // special-cases, not the generic Get.
            CoveredSettings.Add(UserSetting.HudIndicatorColorScheme);

            var options = NGUITools.AddChild(this.content1, (GameObject)Resources.Load("GUI/gui_2013/ui_elements/options/hud/IndicatorColorSchemeRadioBtnGroup"));
            options.name = "color_scheme_radio_group";

            var element = options.GetComponent<OptionsRadioButtonGroup>();
            controls.Add(UserSetting.HudIndicatorColorScheme, element);

            var settings = new List<UserSetting> 
            { UserSetting.HudIndicatorBracketResizing, UserSetting.CombatText, 
                UserSetting.HudIndicatorShowShipTierIcon, UserSetting.HudIndicatorShowTargetNames, UserSetting.HudIndicatorShowShipNames, UserSetting.HudIndicatorShowWingNames, UserSetting.HudIndicatorShowTitles, UserSetting.HudIndicatorShowMissionArrow};
            // Dictionary.Add throws ArgumentException for a setting that is already present, so
            // each setting may appear only once across the whole page.
            foreach (var setting in settings) {
                CoveredSettings.Add(setting);

                var buttonElement = NguiWidgetFactory.Options.CreateButtonElement(content1);
                controls.Add(setting, buttonElement);
            }

            CoveredSettings.Add(UserSetting.HudIndicatorMinimizeDistance);

            var slider1 = NguiWidgetFactory.Options.CreateSliderElement(content1);

            slider1.ShowPercentage = true;
            slider1.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            controls.Add(UserSetting.HudIndicatorMinimizeDistance, slider1);

            CoveredSettings.Add(UserSetting.HudIndicatorDescriptionDisplayDistance);

            var slider2 = NguiWidgetFactory.Options.CreateSliderElement(content1);

            slider2.ShowPercentage = true;
            slider2.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            controls.Add(UserSetting.HudIndicatorDescriptionDisplayDistance, slider2);

            CoveredSettings.Add(UserSetting.HudIndicatorTextSize);

            var slider3 = NguiWidgetFactory.Options.CreateSliderElement(content1);

            slider3.ShowPercentage = false;
            // Text size uses whole steps: 8 to 13 covers six values (8, 9, 10, 11, 12, 13),
            // matching Steps = 6, with the percentage display turned off.
            slider3.SetLimits01(8, 13);
            slider3.Steps = 6;
            slider3.Multiplier = 1;
            slider3.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            controls.Add(UserSetting.HudIndicatorTextSize, slider3);

            // Lays out the first column only after all of its radio, button and slider rows exist.
            content1.GetComponent<UITable>().Reposition();
        }

        {
            // Second column: these four toggles go under content2, which is laid out by its own
            // table.
            var settings = new List<UserSetting> { UserSetting.HudIndicatorSelectionCrosshair, UserSetting.HudIndicatorHealthBar, UserSetting.ShowEnemyIndication, UserSetting.ShowFriendIndication};

            foreach (var setting in settings) {
                CoveredSettings.Add(setting);

                var element = NguiWidgetFactory.Options.CreateButtonElement(content2);
                controls.Add(setting, element);
            }

            content2.GetComponent<UITable>().Reposition();
        }
    }

    private void Start() {
        this.ReloadLanguageData();
    }

    public void ReloadLanguageData() {
        optionsHeadlineLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.hud.indicators%");
    }
}
