/// <summary>
/// Tutorial cutscene that loads the Cylon drone activation scene with the base defaults.
/// </summary>
public class CutsceneSequenceTut1CylonDroneActivation : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_tut1_drone_activation_cylon"; }
    }
}
