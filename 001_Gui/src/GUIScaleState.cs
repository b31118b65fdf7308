// Chat layout sizes: Original until the screen is known, then small (1024x768) or normal; Downsized
// is the chat collapsed by the player.
public enum GUIScaleState
{
    Original,
    SmallScreen,
    NormalScreen,
    Downsized
}
