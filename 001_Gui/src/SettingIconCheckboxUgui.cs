/*
 * Binds a toggle with an icon to one boolean user setting. User clicks are sent as
 * ChangeSettingMessage, and values pushed back through ISettingsReceiver update the toggle without
 * sending a message. Initialize registers the widget as a settings receiver and OnDestroy
 * unregisters it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingIconCheckboxUgui : MonoBehaviour, ISettingsReceiver
{
    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Image settingImage;

    public UserSetting Setting
    {
        get
        {
            return setting;
        }
    }

    private UserSetting setting;

    public void Initialize(UserSetting setting, Sprite icon)
    {
        this.setting = setting;

        // The delegate parameter is ignored, and the value sent is read from toggle.isOn.
        toggle.onValueChanged.AddListener(delegate(bool useSigmoidRegulator) {
                // Suppressed while ApplyOption sets the toggle, so an incoming setting isn't sent
                // back as a new change.
                if(notifyListeners)
                    FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(setting, toggle.isOn, true));
            });

        SetIcon(icon);

        FacadeFactory.GetInstance().SendMessage(Message.RegisterSettingsReceiver, this);
    }

    private void OnDestroy()
    {
        FacadeFactory.GetInstance().SendMessage(Message.UnregisterSettingsReceiver, this);
    }

    private void SetIcon(Sprite icon)
    {
        settingImage.sprite = icon;
        settingImage.SetNativeSize();
    }

    private bool notifyListeners = true;
    private void ApplyOption(object option)
    {
        // The option must be a boxed bool, and any other type throws InvalidCastException.
        var optionBool = (bool)option;

        notifyListeners = false;
        toggle.isOn = optionBool;
        notifyListeners = true;
    }

    public void ReceiveSettings(UserSettings userSettings)
    {
        // Picks this widget's entry from the full settings snapshot.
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
