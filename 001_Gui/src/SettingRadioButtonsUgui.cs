/*
 * Binds a group of toggles to the values of an enum user setting, where toggle i stands for the
 * i-th value from Enum.GetValues. Initialize wires each toggle to send a ChangeSettingMessage when
 * switched on, localizes the labels and registers the widget as a settings receiver. Incoming
 * values switch on the matching toggle with notifications suppressed. OnDestroy unregisters the
 * widget.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingRadioButtonsUgui : MonoBehaviour, ISettingsReceiver
{
    [SerializeField]
    private Toggle[] toggles;

    [SerializeField]
    private Text settingName;

    public void Initialize<T>(UserSetting setting) where T : struct, IConvertible
    {
        // This only logs, and execution continues to Enum.GetValues, which throws
        // ArgumentException for a non-enum type.
        if (!typeof(T).IsEnum)
        {
            Debug.LogError("T must be an enumerated type");
        }
        // Enum.GetValues returns values sorted by their underlying value, so the toggles in the
        // inspector must be ordered the same way.
        options = Enum.GetValues(typeof(T));

        this.setting = setting;

        for (int i = 0; i < options.Length; i++)
        {
            // Enum values beyond the toggle count are logged and get no toggle, and extra toggles
            // get no listener.
            if (i >= toggles.Length)
            {
                Debug.LogError("SettingRadioButtonsUi.Initialize(): Amount of options and UI toggle buttons doesn't match! Toggle Buttons: " + toggles.Length + " Options: " + options.Length);
                continue;
            }
            // Create local references of Toggle and Enum values, because of scoping issues with lambdas
            var enumValue = (T)options.GetValue(i);
            var toggle = toggles[i];

            toggle.onValueChanged.AddListener(delegate(bool wasChanged) {
                // Switching radio toggles fires onValueChanged for the toggle turning off and the
                // one turning on, and only the one turning on sends, so each choice sends one
                // message.
                if (toggle.isOn && notifyListeners)
                {
                    FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(setting, enumValue, true));
                }
            });
        }

        LocalizeSettingName();
        LocalizeOptions<T>();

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
        settingName.text = Gui.Tools.GetLocalized(setting);
    }

    private void LocalizeOptions<T>() where T : struct, IConvertible
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (i >= toggles.Length)
            {
                continue;
            }

            var enumValue = (Enum)options.GetValue(i);
            var button = toggles[i];

            // The label is the first Text among the toggle's children, including inactive ones.
            var localizedText = button.GetComponentsInChildren<Text>(true)[0];
            localizedText.text = Gui.Tools.GetEnumLocalization<T>(enumValue);
        }
    }

    private UserSetting setting;

    private Array options;

    private bool notifyListeners = true;
    private void ApplyOption(object optionToSelect)
    {
        notifyListeners = false;

        // Unboxing to byte succeeds only if the boxed value is a byte or an enum whose underlying
        // type is byte, and otherwise it throws InvalidCastException.
        var optionByte = (byte)optionToSelect;

        for (int u = 0; u < options.Length; u++)
        {
            // Only the matching toggle ends up on, so with values 0, 1 and 2 and an incoming 1,
            // only the second toggle is on, and its listener sends nothing because notifyListeners
            // is false.
            toggles[u].isOn = ((byte)options.GetValue(u)) == optionByte;
        }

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
