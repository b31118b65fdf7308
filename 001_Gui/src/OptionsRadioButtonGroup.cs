/*
 * Shows an enum-valued setting as a group of radio buttons. Init reads the option values and their
 * texts from an OptionsEnumWrapper and quietly selects the button whose value equals the current
 * one. When the user picks a button, the value at that button's index is reported through the
 * change callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsRadioButtonGroup : OptionsElement
{
    [SerializeField]
    private RadioButtonGroupWidget radioButtonGroupWidget;
    [SerializeField]
    private List<UILabel> lableList;
    private UserSetting setting;
    private OnSettingChanged onSettingChanged;
    private List<object> valueList = new List<object>();
    private List<string> textList = new List<string>();

    public override OnSettingChanged OnSettingChanged
    {
        get
        {
            return onSettingChanged;
        }
        set
        {
            // Assigning the callback also hooks the widget's change event, so clicks report
            // nothing until a handler is set.
            onSettingChanged = value;
            radioButtonGroupWidget.OnValueChanged = SettingsChanged;
        }
    }

    public override void Init(UserSetting sett, object value)
    {
        setting = sett;
        OptionsEnumWrapper wrapper = value as OptionsEnumWrapper;
        if (wrapper != null)
        {
            object actualValue = wrapper.actualValue;
            textList = new List<string>(wrapper.valueText);
            valueList = new List<object>(wrapper.valueList);
            // The loop does not stop at the first match, so if two entries equal the current
            // value, the later button stays selected.
            for (int i = 0; i < valueList.Count; i++)
            {
                if (valueList[i].Equals(actualValue))
                {
                    radioButtonGroupWidget.SetActiveButtonSilent(i);
                }
            }
        }
        // Labels are filled by index from textList, so lableList must not be longer than textList.
        // If Init got no wrapper, textList is still the empty list from construction.
        ReloadLanguageData();
    }

    public void SettingsChanged()
    {
        if (onSettingChanged != null)
        {
            int index = radioButtonGroupWidget.GetIndexOfActiveButton();
            // The button index maps straight back into valueList: the third button reports
            // valueList[2].
            OnSettingChanged(setting, valueList[index]);
        }
    }

    public override void ReloadLanguageData()
    {
        optionDescLabel.text = Gui.Tools.GetLocalized(setting);
        for (int i = 0; i < lableList.Count; i++)
        {
            lableList[i].text = textList[i];
        }
    }
}
