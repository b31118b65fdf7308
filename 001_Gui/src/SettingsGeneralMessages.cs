/*
 * Options page for six message toggles. Awake lists them in CoveredSettings, creates a button
 * element for each under content in that order, and then lays out the table once. Start sets the
 * localized headline.
 */
using UnityEngine;

public class SettingsGeneralMessages : SettingsGeneralGroup, ILocalizeable {
    [SerializeField]
    private UILabel optionsHeadlineLabel;

    [SerializeField]
    private GameObject content;

    private void Awake() {
        CoveredSettings.Add(UserSetting.ShowOutpostMessages);
        CoveredSettings.Add(UserSetting.ShowHeavyFightingMessages);
        CoveredSettings.Add(UserSetting.ShowAugmentMessages);
        CoveredSettings.Add(UserSetting.ShowMiningShipMessages);
        CoveredSettings.Add(UserSetting.ShowExperienceMessages);
        CoveredSettings.Add(UserSetting.ShowAssignmentMessages);

        foreach (var setting in CoveredSettings) {
            var element = NguiWidgetFactory.Options.CreateButtonElement(content);
            controls.Add(setting, element);
        }

        // Runs after every button exists, so the table arranges all of them in one pass.
        content.GetComponent<UITable>().Reposition();
    }

    private void Start() {
        this.ReloadLanguageData();
    }

    public void ReloadLanguageData() {
        optionsHeadlineLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.general.messages%");
    }
}
