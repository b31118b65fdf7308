using Xunit;

namespace Tests.Settings
{
    public class SettingsTests
    {
        // The server's copy of the settings, as SettingProtocol hands it on, and a change from the
        // options window reach the joystick switch the ship controls read and a notice's flag.
        [Fact]
        public void SavedAndChangedSettingsReachTheJoystickSwitchAndTheNoticeFlag()
        {
            Game.Create();
            BgoProtocolWriter saved = new BgoProtocolWriter();
            saved.Write((ushort)2);
            saved.Write((ushort)UserSetting.JoystickGamepadEnabled);
            saved.Write(true);
            saved.Write((ushort)UserSetting.ShowExperienceMessages);
            saved.Write(false);
            byte[] bytes = saved.GetBytes();
            new SettingProtocol().ParseMessage((ushort)SettingProtocol.Reply.Settings, new BgoProtocolReader(bytes, 0, bytes.Length));

            ExperienceNotification notice = new ExperienceNotification(0, 10);
            Assert.True(JoystickSetup.Enabled);
            Assert.False(notice.Show);

            FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.ShowExperienceMessages, true, false));
            Assert.True(notice.Show);
        }
    }
}
