/*
 * Binds a labelled checkbox to one boolean user setting. User clicks are sent as
 * ChangeSettingMessage, and values received through ISettingsReceiver set the toggle without
 * sending anything back. Initialize sets the localized name and registers the widget as a
 * receiver, and OnDestroy unregisters it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingTextCheckboxUgui : MonoBehaviour, ISettingsReceiver
{
    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Text settingName;

    public void Initialize(UserSetting setting)
    {
        this.setting = setting;

        // The delegate parameter is ignored, and the value sent is read from toggle.isOn, but only
        // while notifyListeners is true.
        toggle.onValueChanged.AddListener(delegate(bool useSigmoidRegulator) {
                if(notifyListeners)
                    FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(setting, toggle.isOn, true));
            });

        LocalizeSettingName();

        FacadeFactory.GetInstance().SendMessage(Message.RegisterSettingsReceiver, this);
    }

    private void OnDestroy()
    {
        FacadeFactory.GetInstance().SendMessage(Message.UnregisterSettingsReceiver, this);
    }

    public UserSetting Setting
    {
        get { return setting; }
    }

    private void LocalizeSettingName()
    {
        // The label text comes from the localization of the setting itself.
        settingName.text = Gui.Tools.GetLocalized(setting);
    }

    private UserSetting setting;

    private bool notifyListeners = true;
    private void ApplyOption(object option)
    {
        var optionBool = (bool)option;

        // The flag brackets the assignment so the onValueChanged it triggers doesn't send a
        // ChangeSettingMessage back.
        notifyListeners = false;
        toggle.isOn = optionBool;
        notifyListeners = true;
    }

    public void ReceiveSettings(UserSettings userSettings)
    {
        ApplyOption(userSettings.Get(setting));
    }

    public void ReceiveSetting(UserSetting userSetting, object data)
    {
        if (userSetting == setting)
        {
            ApplyOption(data);
        }
    }
}
