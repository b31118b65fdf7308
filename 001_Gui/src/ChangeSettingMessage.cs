using Bigpoint.Core.Mvc.Messaging;

/// <summary>
/// Changes one user setting. The settings are saved on the server afterwards unless the third
/// argument is false (a change the client makes on its own, not the player).
/// </summary>
public class ChangeSettingMessage : IMessage<Message>
{
    public ChangeSettingMessage(UserSetting setting, object data, bool isInverted)
    {
        Setting = setting;
        Data = data;
        Save = isInverted;
    }

    public Message Id
    {
        get { return Message.ChangeSetting; }
    }

    public UserSetting Setting { get; private set; }

    public object Data { get; set; }

    public bool Save { get; private set; }
}
