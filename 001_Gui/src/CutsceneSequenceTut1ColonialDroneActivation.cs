/// <summary>
/// Tutorial cutscene that loads the Colonial drone activation scene with the base defaults.
/// </summary>
public class CutsceneSequenceTut1ColonialDroneActivation : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_tut1_drone_activation_colonial"; }
    }
}
