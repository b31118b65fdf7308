/// <summary>
/// Selects which of three colour schemes HUD indicators use.
/// </summary>
public enum HudIndicatorColorSchemeMode
{
    FriendOrFoeColors,
    FactionColors,
    CombatColors
}
