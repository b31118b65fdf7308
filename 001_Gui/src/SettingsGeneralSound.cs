/*
 * Volume page. Awake creates a percentage slider for music volume and one for sound volume,
 * registers each under its setting, and lays out the table. Start sets the headline.
 */
using UnityEngine;

public class SettingsGeneralSound : SettingsGeneralGroup, ILocalizeable {
    [SerializeField]
    private UILabel optionsHeadlineLabel;

    [SerializeField]
    private GameObject content;

    private void Awake() {
        CoveredSettings.Add(UserSetting.MusicVolume);
        CoveredSettings.Add(UserSetting.SoundVolume);

        foreach (var setting in CoveredSettings) {
            var element = NguiWidgetFactory.Options.CreateSliderElement(content);

            element.ShowPercentage = true;
            // The local position is reset to zero before Reposition, which then places each slider
            // in the table.
            element.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            controls.Add(setting, element);
        }

        content.GetComponent<UITable>().Reposition();
    }

    private void Start() {
        this.ReloadLanguageData();
    }

    public void ReloadLanguageData() {
        optionsHeadlineLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.general.sound%");
    }
}
