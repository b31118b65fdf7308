// A HUD indicator part that follows an options setting.
public interface IReceivesSetting
{
    void ApplyOptionsSetting(UserSetting userSetting, object data);
}
