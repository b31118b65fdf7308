/*
 * Turns 0 to 255 channel values into an opaque Unity colour.
 */
using UnityEngine;

public static class ColorUtility
{
    public static Color MakeColorFrom0To255(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }
}
