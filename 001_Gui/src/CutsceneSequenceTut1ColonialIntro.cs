/// <summary>
/// Tutorial cutscene that loads the Colonial intro scene with the base defaults.
/// </summary>
public class CutsceneSequenceTut1ColonialIntro : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_tut1_intro_colonial"; }
    }
}
