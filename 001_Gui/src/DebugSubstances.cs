/*
 * Debug window with three texture-related user settings, each showing its current value. The
 * settings are fetched from the settings data provider on each GUI pass.
 */
using UnityEngine;

// The texture settings the ship materials are built with.
public class DebugSubstances : DebugBehaviour<DebugSubstances>
{
    private void Start()
    {
        windowID = DebugConstants.DebugSubstances;
        SetSize(260, 100);
    }

    protected override void WindowFunc()
    {
        SettingsDataProvider settings = (SettingsDataProvider)FacadeFactory.GetInstance().FetchDataProvider(SettingsDataProvider.NAME);
        GUILayout.Label("Procedural textures: " + settings.CurrentSettings.Get(UserSetting.UseProceduralTextures));
        GUILayout.Label("High resolution textures: " + settings.CurrentSettings.Get(UserSetting.HighResTextures));
        GUILayout.Label("Ship skins: " + settings.CurrentSettings.Get(UserSetting.ShowShipSkins));
    }
}
