/// <summary>
/// Passes the scene name "AvatarScene" to LevelProfile and adds nothing else.
/// </summary>
public class AvatarLevelProfile : LevelProfile
{
    public AvatarLevelProfile() : base("AvatarScene")
    {
    }
}
