/// <summary>
/// Eight canvases, numbered from 0 in declaration order, so Hub is 0 and Banner is 7.
/// </summary>
public enum BsgoCanvas
{
    Hub,
    Hud,
    HudIndicators,
    CharacterMenu,
    Windows,
    SystemMapCanvas2D,
    SystemMapCanvas3D,
    Banner
}
