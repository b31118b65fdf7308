/// <summary>
/// Docking cutscene that loads the Galactica tier 2 scene with the base defaults.
/// </summary>
public class CutsceneSequenceDockingGalacticaTier2 : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_docking_galactica_tier2"; }
    }
}
