/// <summary>
/// A HUD indicator part that follows an options setting.
/// </summary>
public interface IReceivesSetting
{
    void ApplyOptionsSetting(UserSetting userSetting, object data);
}
