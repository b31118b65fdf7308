/// <summary>
/// Takes either all user settings at once or one setting with its value.
/// </summary>
public interface ISettingsReceiver
{
    void ReceiveSettings(UserSettings userSettings);

    void ReceiveSetting(UserSetting userSetting, object data);
}
