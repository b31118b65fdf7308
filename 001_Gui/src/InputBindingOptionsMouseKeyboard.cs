/*
 * Option group for mouse and keyboard that claims four settings and enables the advanced flight
 * controls element only for dogfighters.
 */
using System.Collections.Generic;

public class InputBindingOptionsMouseKeyboard : InputBindingOptionsBase
{
    public override List<UserSetting> CoveredSettings()
    {
        return new List<UserSetting>
        {
            UserSetting.MouseWheelBinding,
            UserSetting.InvertedVertical,
            UserSetting.DeadZoneMouse,
            UserSetting.AdvancedFlightControls
        };
    }

    // The advanced flight controls are only for ships built for dogfights.
    public void SetDogFightStatus(bool isDogFighter)
    {
        OptionsElement advancedFlightControls = ElementFor(UserSetting.AdvancedFlightControls);
        // When no element exists for that setting, the call changes nothing.
        if (advancedFlightControls != null)
        {
            advancedFlightControls.IsEnabled = isDogFighter;
        }
    }
}
