/// <summary>
/// Docking cutscene that loads the Basestar tier 4 scene with the base defaults.
/// </summary>
public class CutsceneSequenceDockingBasestarTier4 : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_docking_basestar_tier4"; }
    }
}
