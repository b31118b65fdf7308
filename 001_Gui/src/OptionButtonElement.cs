/*
 * Shows one boolean setting as a checkbox: Init puts the localized setting name in the label and
 * hands the value to the checkbox, which also holds the change callback. The value must be a boxed
 * bool, or the cast throws.
 */
using UnityEngine;

public class OptionButtonElement : OptionsElement
{
    [SerializeField]
    public CheckboxWidget toggleButton;

    public OptionButtonElement()
    {
    }

    public override OnSettingChanged OnSettingChanged
    {
        get { return toggleButton.OnSettingChanged; }
        set { toggleButton.OnSettingChanged = value; }
    }

    public override void Init(UserSetting setting, object value)
    {
        optionDescLabel.text = Gui.Tools.GetLocalized(setting);
        toggleButton.Init(setting, (bool) value);
    }

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            toggleButton.IsEnabled = value;
            // Turning off the collider as well keeps clicks from reaching the checkbox while it is
            // disabled.
            toggleButton.GetComponent<Collider>().enabled = value;
            base.IsEnabled = value;
        }
    }
}
