using UnityEngine;

/// <summary>
/// NGUI checkbox bound to a user setting: a click while enabled flips the tick and reports the
/// new value through OnSettingChanged.
/// </summary>
public class CheckboxWidget : NguiWidget
{
    [SerializeField]
    private GameObject checkMark;
    private UserSetting setting;
    private bool isChecked;

    public OnSettingChanged OnSettingChanged;

    public void Init(UserSetting setting, bool value)
    {
        this.setting = setting;
        IsChecked = value;
    }

    public bool IsChecked
    {
        set
        {
            isChecked = value;
            if (checkMark != null)
            {
                checkMark.SetActive(value);
            }
        }
    }

    public void OnClick()
    {
        if (!IsEnabled)
        {
            return;
        }
        IsChecked = !isChecked;
        if (OnSettingChanged != null)
        {
            OnSettingChanged(setting, isChecked);
        }
    }
}
