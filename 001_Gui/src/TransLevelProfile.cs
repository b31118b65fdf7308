/// <summary>
/// The profile of the "TransScene" level. It carries the next level's profile and the transition
/// type. If the next profile is a space level profile, the constructor also writes the transition
/// type onto it.
/// </summary>
public class TransLevelProfile : LevelProfile
{
    private readonly LevelProfile nextLevelProfile;
    private readonly TransSceneType transSceneType;

    public TransLevelProfile(LevelProfile nextLevelProfile, TransSceneType transSceneType) : base("TransScene")
    {
        this.nextLevelProfile = nextLevelProfile;
        this.transSceneType = transSceneType;

        SpaceLevelProfile spaceLevelProfile = nextLevelProfile as SpaceLevelProfile;
        if (spaceLevelProfile != null)
        {
            spaceLevelProfile.TransSceneType = transSceneType;
        }
    }

    public LevelProfile NextLevelProfile
    {
        get { return nextLevelProfile; }
    }

    public TransSceneType TransSceneType
    {
        get { return transSceneType; }
    }
}
