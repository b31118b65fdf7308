using UnityEngine;

/// <summary>
/// Options page with the graphics quality preset, a radio group in the prefab.
/// </summary>
public class SettingsVideoQuality : SettingsGeneralGroup
{
    [SerializeField]
    private OptionsRadioElement qualityElement;

    private void Awake()
    {
        CoveredSettings.Add(UserSetting.GraphicsQuality);
        controls.Add(UserSetting.GraphicsQuality, qualityElement);
    }
}
