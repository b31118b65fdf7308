using UnityEngine;

/// <summary>
/// Provides access to the currently active hud indicator color scheme.
/// </summary>
public class HudIndicatorColorScheme
{
    private static IHudIndicatorColorScheme _instance;

    private HudIndicatorColorScheme()
    {
    }

    /// <summary>
    /// Gets the active color scheme. Defaults to friend-or-foe colors.
    /// </summary>
    public static IHudIndicatorColorScheme Instance
    {
        get
        {
            // Lazily defaults to friend-or-foe, which also notifies DradisHud on first access.
            if (_instance == null)
            {
                SetMode(HudIndicatorColorSchemeMode.FriendOrFoeColors);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Switches the color scheme and notifies the hud.
    /// </summary>
    /// <param name="schemeMode">The color scheme mode.</param>
    public static void SetMode(HudIndicatorColorSchemeMode schemeMode)
    {
        if (schemeMode == HudIndicatorColorSchemeMode.FactionColors)
        {
            _instance = new HudIndicatorColorSchemeFactions();
        }
        else
        {
            _instance = new HudIndicatorColorSchemeFriendOrFoe();
        }
        // The hud is notified on every call, even when the mode has not changed.
        DradisHud.SetIndicatorColorMode(schemeMode);
    }
}
