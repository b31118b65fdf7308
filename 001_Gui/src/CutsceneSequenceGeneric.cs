// A cutscene given by its data alone (CutsceneManager sets it right after adding the component).
public class CutsceneSequenceGeneric : CutsceneSequenceBase
{
    /// <summary>
    /// Null until SetSequenceData runs, and the base's Play reads it through SceneName when it
    /// loads the scene.
    /// </summary>
    private string sceneName;
    private string sequenceName;
    /// <summary>
    /// These are the defaults before SetSequenceData. False keeps the player's ship out, and
    /// skipMode's zero value is ShowMenu, the enum's only member.
    /// </summary>
    private bool usesPlayerShip;
    private CutsceneSkipMode skipMode;

    protected override string SceneName
    {
        get { return sceneName; }
    }

    protected override string SequenceName
    {
        get { return sequenceName; }
    }

    protected override bool UsesPlayerShip
    {
        get { return usesPlayerShip; }
    }

    protected override CutsceneSkipMode SkipMode
    {
        get { return skipMode; }
    }

    /// <summary>
    /// Must run before Setup, because Play reads these values as soon as loading starts.
    /// </summary>
    public void SetSequenceData(string sceneName, string sequenceName, bool usesPlayerShip, CutsceneSkipMode skipMode)
    {
        this.sceneName = sceneName;
        this.sequenceName = sequenceName;
        this.usesPlayerShip = usesPlayerShip;
        this.skipMode = skipMode;
    }
}
