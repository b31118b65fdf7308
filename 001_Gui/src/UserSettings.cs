/*
 * Each setting is held as a boxed value keyed by its id, and the typed getters unbox whatever Get
 * returns. DefaultSettings is built once, on first use, from CreateDefaults. Read also uses it as
 * the type reference for each incoming value. A copy made with the copy constructor can be changed
 * without touching its source.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's settings, one value a setting, typed as the receivers read them. The server keeps
/// them: Write and Read give the layout of SettingProtocol's settings messages (a count, then each
/// setting's id and value; enums as their int value).
/// </summary>
public class UserSettings
{
    private static UserSettings defaultSettings;

    private readonly Dictionary<UserSetting, object> values = new Dictionary<UserSetting, object>();

    /// <summary>
    /// Only CreateDefaults starts from an empty map; every other instance is a copy of an existing
    /// one.
    /// </summary>
    private UserSettings()
    {
    }

    /// <summary>
    /// Copies the entries into a new dictionary. Every default value is a value type, so setting
    /// values on the copy leaves the source unchanged.
    /// </summary>
    public UserSettings(UserSettings copy)
    {
        values = new Dictionary<UserSetting, object>(copy.values);
    }

    public static UserSettings DefaultSettings
    {
        // The first read creates the defaults; later reads return the same instance.
        get { return defaultSettings ?? (defaultSettings = CreateDefaults()); }
    }

    public IEnumerable<UserSetting> DefinedSettings
    {
        get { return values.Keys; }
    }

    /// <summary>
    /// The typed getters need the setting present with exactly that type. A missing setting gives
    /// null, and unboxing null throws. An int stored where a float is read throws an
    /// InvalidCastException.
    /// </summary>
    public bool CombatGui { get { return (bool)Get(UserSetting.CombatGui); } }
    public bool CombatText { get { return (bool)Get(UserSetting.CombatText); } }
    public bool ShowFps { get { return (bool)Get(UserSetting.ShowFpsAndPing); } }
    public bool ShowStarFog { get { return (bool)Get(UserSetting.ShowStarFog); } }
    public bool ShowStarDust { get { return (bool)Get(UserSetting.ShowStarDust); } }
    public bool ShowGlowEffect { get { return (bool)Get(UserSetting.ShowGlowEffect); } }
    public bool Fullscreen { get { return (bool)Get(UserSetting.Fullscreen); } }
    public bool AdvancedFlightControls { get { return (bool)Get(UserSetting.AdvancedFlightControls); } }
    public bool JoystickGamepadEnabled { get { return (bool)Get(UserSetting.JoystickGamepadEnabled); } }
    /// <summary>
    /// Enum settings unbox to their enum type. Read rebuilds them with Enum.ToObject so that the
    /// type matches.
    /// </summary>
    public SpaceCameraBase.CameraMode CameraMode { get { return (SpaceCameraBase.CameraMode)Get(UserSetting.CameraMode); } }
    public HudIndicatorColorSchemeMode HudIndicatorColorScheme { get { return (HudIndicatorColorSchemeMode)Get(UserSetting.HudIndicatorColorScheme); } }
    public float SoundVolume { get { return (float)Get(UserSetting.SoundVolume); } }
    public float MusicVolume { get { return (float)Get(UserSetting.MusicVolume); } }

    /// <summary>
    /// Returns null for a setting that was never set, since TryGetValue leaves the value null.
    /// </summary>
    public object Get(UserSetting setting)
    {
        object value;
        values.TryGetValue(setting, out value);
        return value;
    }

    /// <summary>
    /// Adds or replaces the value without a type check. The type stored here is what the getters
    /// and Write will see.
    /// </summary>
    public void Set(UserSetting setting, object value)
    {
        values[setting] = value;
    }

    /// <summary>
    /// Custom leaves every setting untouched. Any other quality takes the high values unless it is
    /// Low. For example, Low gives ViewDistance 0.5 and FlakFieldDensity 0.3, while high gives 1
    /// for both.
    /// </summary>
    public void ApplyGraphicPreset(GraphicsQuality quality)
    {
        if (quality == GraphicsQuality.Custom)
        {
            return;
        }
        bool high = quality != GraphicsQuality.Low;
        // The preset itself is stored too, as its GraphicsQuality enum value.
        Set(UserSetting.GraphicsQuality, quality);
        // AntiAliasing is a plain int (4 or 0). Write sends it through the Convert.ToInt32 branch,
        // and Read reads an Int32 because its default is an int.
        Set(UserSetting.AntiAliasing, high ? 4 : 0);
        Set(UserSetting.ViewDistance, high ? 1f : 0.5f);
        Set(UserSetting.FlakFieldDensity, high ? 1f : 0.3f);
        Set(UserSetting.FogQuality, high ? FogQualityLevel.High : FogQualityLevel.Low);
        // These ten toggles follow the preset: true when high, false for Low.
        foreach (UserSetting setting in new[] { UserSetting.ShowStarFog, UserSetting.ShowStarDust, UserSetting.ShowGlowEffect, UserSetting.HighResModels, UserSetting.HighResTextures, UserSetting.UseProceduralTextures, UserSetting.ShowBulletImpactFx, UserSetting.HighQualityParticles, UserSetting.ShowShipSkins, UserSetting.ShowWeaponModules })
        {
            Set(setting, high);
        }
    }

    public void Write(BgoProtocolWriter bw)
    {
        // The count goes first as a ushort. Each entry then writes its id as a ushort, followed by
        // its value.
        bw.Write((ushort)values.Count);
        foreach (KeyValuePair<UserSetting, object> entry in values)
        {
            bw.Write((ushort)entry.Key);
            object value = entry.Value;
            // A value is written by its runtime type: a bool, float or byte as itself. Anything
            // else, meaning ints and enums, goes through Convert.ToInt32.
            if (value is bool)
            {
                bw.Write((bool)value);
            }
            else if (value is float)
            {
                bw.Write((float)value);
            }
            else if (value is byte)
            {
                bw.Write((byte)value);
            }
            else
            {
                bw.Write(Convert.ToInt32(value));
            }
        }
    }

    // A setting is read as the type of its default; an id this client does not know ends the list.
    public void Read(BgoProtocolReader br)
    {
        // Settings already in this instance that the message does not name keep their values; the
        // settings it does name are overwritten.
        int count = br.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            UserSetting setting = (UserSetting)br.ReadUInt16();
            // The wire type is not sent, so the default's type decides how much to read. Writer
            // and reader must agree on each setting's type.
            object defaultValue = DefaultSettings.Get(setting);
            if (defaultValue == null)
            {
                // The size of an unknown setting's value can't be known, so the rest of the stream
                // can't be parsed. Any entries after it are dropped.
                return;
            }
            if (defaultValue is bool)
            {
                Set(setting, br.ReadBoolean());
            }
            else if (defaultValue is float)
            {
                Set(setting, br.ReadSingle());
            }
            else if (defaultValue is byte)
            {
                Set(setting, br.ReadByte());
            }
            else if (defaultValue is Enum)
            {
                // Rebuilds the default's enum type from the int. For example, the number sent for
                // CameraMode becomes a SpaceCameraBase.CameraMode, so the CameraMode getter can
                // unbox it.
                Set(setting, Enum.ToObject(defaultValue.GetType(), br.ReadInt32()));
            }
            else
            {
                // Plain int settings, such as AntiAliasing, are read here.
                Set(setting, br.ReadInt32());
            }
        }
    }

    /// <summary>
    /// Every setting the client should accept needs a default here, because Read stops at the first
    /// id that has none.
    /// </summary>
    private static UserSettings CreateDefaults()
    {
        UserSettings defaults = new UserSettings();
        foreach (UserSetting setting in new[] { UserSetting.CombatGui, UserSetting.CombatText, UserSetting.ShowDamageOverlay, UserSetting.StatsIndication, UserSetting.ShowPopups, UserSetting.ShowXpBar, UserSetting.HudIndicatorShowWingNames, UserSetting.HudIndicatorShowTargetNames, UserSetting.HudIndicatorShowShipNames, UserSetting.HudIndicatorShowTitles, UserSetting.HudIndicatorShowMissionArrow, UserSetting.HudIndicatorShowShipTierIcon, UserSetting.HudIndicatorBracketResizing, UserSetting.HudIndicatorSelectionCrosshair, UserSetting.HudIndicatorHealthBar, UserSetting.ShowOutpostMessages, UserSetting.ShowHeavyFightingMessages, UserSetting.ShowAugmentMessages, UserSetting.ShowMiningShipMessages, UserSetting.ShowExperienceMessages, UserSetting.ShowAssignmentMessages, UserSetting.AutoLoot, UserSetting.ShowCutscenes, UserSetting.ShowFriendIndication, UserSetting.ShowEnemyIndication, UserSetting.AutomaticAmmoReload, UserSetting.ChatShowPrefix, UserSetting.ShowWofConfirmation, UserSetting.SystemMap3DShowAsteroids, UserSetting.SystemMap3DShowDynamicMissions, UserSetting.SystemMap3DFormAsteroidGroups, UserSetting.AnisotropicFiltering, UserSetting.VSync })
        {
            defaults.Set(setting, true);
        }
        foreach (UserSetting setting in new[] { UserSetting.ShowFpsAndPing, UserSetting.Fullscreen, UserSetting.AdvancedFlightControls, UserSetting.InvertedVertical, UserSetting.JoystickGamepadEnabled, UserSetting.ShowXbox360Buttons, UserSetting.MuteSound, UserSetting.FramerateCapping })
        {
            defaults.Set(setting, false);
        }
        // Fills all the graphics settings as the High preset, GraphicsQuality itself included. The
        // Sets after this touch none of them.
        defaults.ApplyGraphicPreset(GraphicsQuality.High);
        defaults.Set(UserSetting.MusicVolume, 0.5f);
        defaults.Set(UserSetting.SoundVolume, 0.8f);
        defaults.Set(UserSetting.CameraZoom, 0.5f);
        defaults.Set(UserSetting.DeadZoneMouse, 0.1f);
        defaults.Set(UserSetting.DeadZoneJoystick, 0.1f);
        defaults.Set(UserSetting.SensitivityJoystick, 1f);
        defaults.Set(UserSetting.HudIndicatorTextSize, 12f);
        defaults.Set(UserSetting.HudIndicatorMinimizeDistance, 0.5f);
        defaults.Set(UserSetting.HudIndicatorDescriptionDisplayDistance, 0.5f);
        defaults.Set(UserSetting.CameraMode, SpaceCameraBase.CameraMode.Chase);
        defaults.Set(UserSetting.MouseWheelBinding, MouseWheelBinding.CameraZoom);
        defaults.Set(UserSetting.HudIndicatorColorScheme, HudIndicatorColorSchemeMode.FriendOrFoeColors);
        // The cast to byte makes this setting go over the wire as one byte rather than an int.
        defaults.Set(UserSetting.SystemMap3DTransitionMode, (byte)0);
        return defaults;
    }
}
