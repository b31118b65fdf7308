using UnityEngine;

public class HudIndicatorColorsShared
{

    /// <summary>
    /// Setup the healthbar color
    /// </summary>
    public static Color HealthBarColor = ColorUtility.MakeColorFrom0To255(149, 0, 22);
}
