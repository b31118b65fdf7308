/// <summary>
/// Tutorial cutscene that loads the Cylon intro scene with the base defaults.
/// </summary>
public class CutsceneSequenceTut1CylonIntro : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_tut1_intro_cylon"; }
    }
}
