/// <summary>
/// Docking cutscene that loads the Basestar tier 1 scene with the base defaults.
/// </summary>
public class CutsceneSequenceDockingBasestarTier1 : CutsceneSequenceBase
{
    protected override string SceneName
    {
        get { return "cutscene_docking_basestar_tier1"; }
    }
}
