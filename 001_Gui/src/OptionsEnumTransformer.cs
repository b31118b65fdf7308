/*
 * Builds OptionsEnumWrapper objects for drop-down settings. Each helper pairs a list of display
 * labels with a list of values at the same positions and records the current value.
 * OptionsDropDownElement copies both lists and uses the shared index to translate between the
 * label shown and the value stored.
 */
using System.Collections.Generic;
using Gui;

public static class OptionsEnumTransformer
{
    public static OptionsEnumWrapper AntiAliasingWrapped(int actualValue)
    {
        var wrapper = new OptionsEnumWrapper
        {
            valueText = new List<string> { Tools.ParseMessage("%$bgo.etc.opt_auto_loot_off%"), "2x", "4x", "8x" },
            valueList = new List<object> { 0, 2, 4, 8 },
            actualValue = actualValue
        };
        return wrapper;
    }

    public static OptionsEnumWrapper MouseWheelWrapped(MouseWheelBinding actualValue)
    {
        var wrapper = new OptionsEnumWrapper
        {
            valueText = new List<string> { Tools.ParseMessage("%$bgo.etc.opt_mouse_wheel_thrust%"), Tools.ParseMessage("%$bgo.etc.opt_mouse_wheel_zoom%") },
            valueList = new List<object> { MouseWheelBinding.Thrust, MouseWheelBinding.CameraZoom },
            actualValue = actualValue
        };
        return wrapper;
    }

    public static OptionsEnumWrapper BracketColorSchemeWrapped(HudIndicatorColorSchemeMode currentValue)
    {
        var wrapper = new OptionsEnumWrapper
        {
            valueText = new List<string> { Tools.ParseMessage("%$bgo.etc.opt_color_scheme.friend_or_foe_colors%"), Tools.ParseMessage("%$bgo.etc.opt_color_scheme.faction_colors%") },
            valueList = new List<object> { HudIndicatorColorSchemeMode.FriendOrFoeColors, HudIndicatorColorSchemeMode.FactionColors },
            actualValue = currentValue
        };
        return wrapper;
    }

    public static OptionsEnumWrapper FogQualityWrapped(FogQualityLevel currentValue)
    {
        var wrapper = new OptionsEnumWrapper
        {
            valueText = new List<string> { Tools.ParseMessage("%$bgo.etc.video_quality.low%"), Tools.ParseMessage("%$bgo.etc.video_quality.medium%"), Tools.ParseMessage("%$bgo.etc.video_quality.High%") },
            valueList = new List<object> { FogQualityLevel.Low, FogQualityLevel.Medium, FogQualityLevel.High },
            actualValue = currentValue
        };
        return wrapper;
    }
}

public class OptionsEnumWrapper
{
    /// <summary>
    /// Defaults to a boxed -1, which none of the value lists built here contain.
    /// </summary>
    public object actualValue = -1;
    public List<string> valueText = new List<string>();
    public List<object> valueList = new List<object>();

    public OptionsEnumWrapper()
    {
    }

    /// <summary>
    /// Copy constructor: the lists are new, but the element references and actualValue are the same
    /// objects as in the source.
    /// </summary>
    public OptionsEnumWrapper(OptionsEnumWrapper copy)
    {
        valueList = new List<object>(copy.valueList);
        valueText = new List<string>(copy.valueText);
        actualValue = copy.actualValue;
    }
}
