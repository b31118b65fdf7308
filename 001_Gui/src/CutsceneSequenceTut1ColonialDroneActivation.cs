// The tutorial cutscene in which the colonial player's drone is switched on.
public class CutsceneSequenceTut1ColonialDroneActivation : CutsceneSequenceGeneric
{
    private void Awake()
    {
        SetSequenceData("cutscene_tut1_drone_activation_colonial", "Tut1_Drone_Activation_Colonial", false, CutsceneSkipMode.ShowMenu);
    }
}
