/// <summary>
/// How a cutscene may be skipped; ShowMenu lets Escape toggle the skip menu.
/// </summary>
public enum CutsceneSkipMode
{
    ShowMenu
}
