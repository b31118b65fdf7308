/*
 * Binds an integer setting to a radio group and reports the selected button's index, converted to
 * GraphicsQuality.
 */
using UnityEngine;

public class OptionsRadioElement : OptionsElement
{
    [SerializeField]
    private RadioButtonGroupWidget radioButtonGroupWidget;
    private UserSetting setting;
    private OnSettingChanged onSettingChanged;

    public override OnSettingChanged OnSettingChanged
    {
        get
        {
            return onSettingChanged;
        }
        set
        {
            onSettingChanged = value;
            radioButtonGroupWidget.OnValueChanged = SettingsChanged;
        }
    }

    public override void Init(UserSetting sett, object value)
    {
        setting = sett;
        // The callback is detached while the button is selected so initializing does not report a
        // change, and it is attached again afterwards.
        radioButtonGroupWidget.OnValueChanged = null;
        radioButtonGroupWidget.SetActiveButton((int)value);
        radioButtonGroupWidget.OnValueChanged = SettingsChanged;
        radioButtonGroupWidget.SetActiveButtonSilent((int)value);
    }

    public void SettingsChanged()
    {
        if (onSettingChanged != null)
        {
            // The index is converted to the enum as it is, so button 0 reports GraphicsQuality
            // value 0.
            onSettingChanged(setting, (GraphicsQuality)radioButtonGroupWidget.GetIndexOfActiveButton());
        }
    }
}
