using System.Collections.Generic;

public class InputBindingOptionsJoystickGamepad : InputBindingOptionsBase
{
    // The tab switches its binding list with the first and the button pictures with the second.
    public System.Action<bool> ToggleJoystickEnabledDelegate;
    public System.Action<bool> ToggleXbox360Buttons;

    public override List<UserSetting> CoveredSettings()
    {
        return new List<UserSetting>
        {
            UserSetting.JoystickGamepadEnabled,
            UserSetting.ShowXbox360Buttons,
            UserSetting.DeadZoneJoystick,
            UserSetting.SensitivityJoystick
        };
    }

    public override void InjectOnChangeDelegate(OnSettingChanged onSettingChanged)
    {
        base.InjectOnChangeDelegate((setting, value) =>
        {
            // The button pictures are saved on their own, without marking the tab changed.
            if (setting == UserSetting.ShowXbox360Buttons)
            {
                ToggleXbox360Buttons((bool)value);
                return;
            }
            onSettingChanged(setting, value);
            if (setting == UserSetting.JoystickGamepadEnabled)
            {
                ToggleJoystickEnabledDelegate((bool)value);
            }
        });
    }

    // All but the switch itself follow it.
    public void ToggleJoystickGamepadEnabled(bool enabled)
    {
        foreach (OptionsElement element in elements)
        {
            if (element != ElementFor(UserSetting.JoystickGamepadEnabled))
            {
                element.IsEnabled = enabled;
            }
        }
    }
}
