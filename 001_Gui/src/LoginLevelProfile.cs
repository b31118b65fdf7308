/// <summary>
/// The login level's profile, which loads the scene named LoginScene.
/// </summary>
public class LoginLevelProfile : LevelProfile
{
    public LoginLevelProfile() : base("LoginScene")
    {
    }
}
