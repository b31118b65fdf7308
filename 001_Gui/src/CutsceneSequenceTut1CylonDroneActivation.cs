// The tutorial cutscene in which the cylon player's drone is switched on.
public class CutsceneSequenceTut1CylonDroneActivation : CutsceneSequenceGeneric
{
    private void Awake()
    {
        SetSequenceData("cutscene_tut1_drone_activation_cylon", "Tut1_Drone_Activation_Cylon", false, CutsceneSkipMode.ShowMenu);
    }
}
