/*
 * Base for one option row with a description label, a change callback and Init from a setting and
 * its value.
 */
using UnityEngine;

public abstract class OptionsElement : NguiWidget, ILocalizeable
{
    [SerializeField]
    protected UILabel optionDescLabel;
    public abstract OnSettingChanged OnSettingChanged { get; set; }
    public abstract void Init(UserSetting setting, object value);
    public virtual void ReloadLanguageData()
    { 
    }
}
