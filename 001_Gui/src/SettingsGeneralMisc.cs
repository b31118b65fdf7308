/*
 * Options page with two toggles, automatic ammo reload and cutscenes, each shown as a button under
 * content. Awake builds them before the inherited Init looks them up, and Start sets the headline.
 */
using UnityEngine;

public class SettingsGeneralMisc : SettingsGeneralGroup, ILocalizeable {
    [SerializeField]
    private UILabel optionsHeadlineLabel;

    [SerializeField]
    private GameObject content;

    private void Awake()
    {
        CoveredSettings.Add(UserSetting.AutomaticAmmoReload);
        CoveredSettings.Add(UserSetting.ShowCutscenes);

        foreach (var setting in CoveredSettings) {
            var element = NguiWidgetFactory.Options.CreateButtonElement(content);
            controls.Add(setting, element);
        }

        content.GetComponent<UITable>().Reposition();
    }
    
    private void Start()
    {
        this.ReloadLanguageData();
    }

    public void ReloadLanguageData()
    {
        optionsHeadlineLabel.text = Gui.Tools.ParseMessage("%$bgo.ui.options.general.misc%");
    }
}
