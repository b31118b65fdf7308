/// <summary>
/// Docking cutscene that loads the Galactica tier 4 scene with the base defaults.
/// </summary>
public class CutsceneSequenceDockingGalacticaTier4 : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_docking_galactica_tier4"; }
    }
}
