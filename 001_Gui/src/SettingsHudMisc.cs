using System.Collections.Generic;
using UnityEngine;

public class SettingsHudMisc : SettingsGeneralGroup, ILocalizeable {
    [SerializeField]
    private UILabel optionsHeadlineLabel;

    [SerializeField]
    private GameObject content;

    /// <summary>
    /// Options page with five toggles: FPS and ping, damage overlay, stats indication, popups and
    /// the XP bar. Each gets a button under content, in list order, for the inherited Init.
    /// </summary>
    private void Awake() {
        var settings = new List<UserSetting> { UserSetting.ShowFpsAndPing, UserSetting.ShowDamageOverlay, UserSetting.StatsIndication, UserSetting.ShowPopups, UserSetting.ShowXpBar };

        foreach (var setting in settings) {
            CoveredSettings.Add(setting);

            var element = NguiWidgetFactory.Options.CreateButtonElement(content);
            controls.Add(setting, element);
        }

        // A single layout pass after every button exists.
        content.GetComponent<UITable>().Reposition();
    }

    private void Start() {
        this.ReloadLanguageData();
    }

    /// <summary>
    /// Called once from Start and again whenever the headline needs to follow a language change.
    /// </summary>
    public void ReloadLanguageData() {
        optionsHeadlineLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.hud.misc%");
    }
}
