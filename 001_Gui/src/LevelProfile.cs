// What Game.LoadLevel needs to know about the next level: the scene to load, and for the level
// script that Game.InstantiateLevel picks by the profile's type, the data the server sent.
public abstract class LevelProfile
{
    private readonly string sceneName;

    protected LevelProfile(string sceneName)
    {
        this.sceneName = sceneName;
    }

    public string SceneName
    {
        get { return sceneName; }
    }
}
