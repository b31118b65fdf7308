using System.Collections.Generic;
using UnityEngine;

// The settings panel beside the binding list of an options tab: one option element per setting
// the tab covers, in the same order (the prefab holds the elements).
public abstract class InputBindingOptionsBase : MonoBehaviour
{
    [SerializeField] protected OptionsElement[] elements;

    public abstract List<UserSetting> CoveredSettings();

    public virtual void InjectOnChangeDelegate(OnSettingChanged onSettingChanged)
    {
        foreach (OptionsElement element in elements)
        {
            element.OnSettingChanged = onSettingChanged;
        }
    }

    public void UpdateSettings(UserSettings settings)
    {
        List<UserSetting> covered = CoveredSettings();
        for (int i = 0; i < covered.Count && i < elements.Length; i++)
        {
            elements[i].Init(covered[i], settings.Get(covered[i]));
        }
    }

    protected OptionsElement ElementFor(UserSetting setting)
    {
        int index = CoveredSettings().IndexOf(setting);
        return index >= 0 && index < elements.Length ? elements[index] : null;
    }
}
