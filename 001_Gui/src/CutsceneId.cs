/// <summary>
/// The cutscenes by name: docking and the first tutorial's scenes for each faction.
/// </summary>
public enum CutsceneId
{
    Docking,
    Tut1IntroColonial,
    Tut1IntroCylon,
    Tut1DroneActivationColonial,
    Tut1DroneActivationCylon,
    Tut1ExtroPart1Colonial,
    Tut1ExtroPart1Cylon,
    Tut1ExtroPart2AllFactions,
    Tut1CylonsFindGalactica
}
