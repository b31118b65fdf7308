/*
 * Shows a setting with a fixed set of choices as a drop-down. Init takes an OptionsEnumWrapper,
 * copies its label and value lists, fills the widget and selects the label whose value matches the
 * current one. Changed later maps the chosen label back to the value at the same index and passes
 * it to OnSettingChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionsDropDownElement : OptionsElement
{
    /// <summary>
    /// Set at the end of Init; until then Changed does nothing.
    /// </summary>
    private bool initialized;
    [SerializeField] private DropDownWidget dropDownWidget;
    private UserSetting setting;
    private OnSettingChanged onSettingChanged;
    private List<string> textList = new List<string>();
    private List<object> valueList = new List<object>();

    public OptionsDropDownElement()
    {
    }

    public override OnSettingChanged OnSettingChanged
    {
        get { return onSettingChanged; }
        set { onSettingChanged = value; }
    }

    private void Changed()
    {
        if (!initialized)
        {
            return;
        }
        if (textList == null)
        {
            Debug.LogError("VALUE WRAPPER IS NOT HERE");
            return;
        }
        // Labels and values are parallel lists, so the label's index picks the value. With labels
        // "Off", "2x" and values 0, 2, choosing "2x" gives index 1 and value 2.
        int index = textList.IndexOf(dropDownWidget.dropDown.value);

        if (OnSettingChanged != null)
        {
            OnSettingChanged(setting, valueList[index]);
        }
    }

    private void LateAdd()
    {
        EventDelegate.Add(dropDownWidget.dropDown.onChange, Changed);
    }

    public override void Init(UserSetting sett, object value)
    {
        // Clearing first means setting Selection below triggers no old handler, and a repeated
        // Init does not leave two Changed handlers attached.
        dropDownWidget.dropDown.onChange.Clear();
        setting = sett;

        optionDescLabel.text = Gui.Tools.GetLocalized(setting);

        if (value is OptionsEnumWrapper)
        {
            object actualValue = ((OptionsEnumWrapper)value).actualValue;
            textList = new List<string>(((OptionsEnumWrapper)value).valueText);
            valueList = new List<object>(((OptionsEnumWrapper)value).valueList);

            dropDownWidget.Items = new List<string>(textList);
            int foundIndex = valueList.IndexOf(actualValue);
            // Both bounds are checked because IndexOf returns -1 when the current value is not in
            // the list.
            if (textList.Count > foundIndex && foundIndex > -1)
            {
                string currentString = textList[foundIndex];
                dropDownWidget.Selection = currentString;
            }
            else
            {
                Debug.LogError("FoundIndex is wrong " + foundIndex);
            }
        }
        else
        {
            Debug.LogError("Given Value is NOT an OPTIONS ENUM WRAPPER");
        }
        initialized = true;
        // Until LateAdd runs half a second later no Changed handler is attached, so selection
        // changes in that window are not reported.
        Invoke("LateAdd", 0.5f);
    }
}
