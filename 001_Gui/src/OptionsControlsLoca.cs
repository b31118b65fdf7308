/*
 * Sets the active and normal labels of the keyboard and joystick tab buttons from two localized
 * strings, using the same message keys as the two controls pages. Start fills them once, and
 * ReloadLanguageData can be called again to refresh them.
 */
using Gui;
using UnityEngine;

public class OptionsControlsLoca : MonoBehaviour, ILocalizeable
{
    [SerializeField] protected UILabel tabBtnActivLabelKeyboard;
    [SerializeField] protected UILabel tabBtnNormalLabelKeyboard;
    [SerializeField] protected UILabel tabBtnActivLabelJoystick;
    [SerializeField] protected UILabel tabBtnNormalLabelJoystick;

    public void Start()
    {
        ReloadLanguageData();
    }

    public void ReloadLanguageData()
    {
        string tabBtnTextKeyboard = Tools.ParseMessage("%$bgo.ui.options.control.controls.headline.keyboard%");
        tabBtnActivLabelKeyboard.text = tabBtnTextKeyboard;
        tabBtnNormalLabelKeyboard.text = tabBtnTextKeyboard;

        string tabBtnTextJoystick = Tools.ParseMessage("%$bgo.ui.options.control.controls.headline.joystick%");
        tabBtnActivLabelJoystick.text = tabBtnTextJoystick;
        tabBtnNormalLabelJoystick.text = tabBtnTextJoystick;
    }
}
