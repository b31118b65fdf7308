/*
 * Builds a settings panel under one parent transform. Awake removes any children already placed
 * under that parent. Each Add method creates a widget from its named template as a child of the
 * parent and initializes it for the given setting, so widgets appear in call order.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingWidgetsArea : MonoBehaviour
{
    [SerializeField]
    private Transform settingWidgetsParent;

    private void Awake()
    {
        DestroyAllSettingWidgets();
    }

    public void DestroyAllSettingWidgets()
    {
        // Destroy takes effect at the end of the frame, so children are still counted during the
        // loop, and widgets added later in the same frame are kept.
        for (int i = settingWidgetsParent.childCount - 1; i >= 0; i--)
        {
            var child = settingWidgetsParent.GetChild(i).gameObject;
            Destroy(child);
        }
    }

    public void AddEnumSettingWidget<T>(UserSetting setting) where T : struct, IConvertible
    {
        // T is passed on so the widget can list the enum's values and localize them.
        var settingWidget = UguiTools.CreateChild<SettingRadioButtonsUgui>("Settings/Setting (RadioButtons)", settingWidgetsParent);
        settingWidget.Initialize<T>(setting);
    }

    public void AddTextCheckbox(UserSetting setting)
    {
        var settingWidget = UguiTools.CreateChild<SettingTextCheckboxUgui>("Settings/Setting (Checkbox)", settingWidgetsParent);
        settingWidget.Initialize(setting);
    }

    public void AddTextCheckboxSmall(UserSetting setting)
    {
        // Differs from AddTextCheckbox only in the template path used.
        var settingWidget = UguiTools.CreateChild<SettingTextCheckboxUgui>("Settings/SettingSmall (Text Checkbox)", settingWidgetsParent);
        settingWidget.Initialize(setting);
    }

    public void AddIconCheckboxSmall(UserSetting setting, Sprite icon)
    {
        var settingWidget = UguiTools.CreateChild<SettingIconCheckboxUgui>("Settings/SettingSmall (Icon Checkbox)", settingWidgetsParent);
        settingWidget.Initialize(setting, icon);
    }
}
