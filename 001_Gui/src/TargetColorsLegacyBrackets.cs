/*
 * A separate palette built from 0 to 255 RGB values, with guild colours that TargetColors lacks
 * and no enemy, friendly or lookup members; fields with names shared with TargetColors hold their
 * own values here, so changing one class leaves the other unchanged.
 */
using UnityEngine;

// Colours of the older bracket and map views, a little darker than TargetColors.
public static class TargetColorsLegacyBrackets
{
    public static readonly Color colonialColor = ColorUtility.MakeColorFrom0To255(180, 40, 60);
    public static readonly Color cylonColor = ColorUtility.MakeColorFrom0To255(100, 140, 220);
    public static readonly Color ancientColor = ColorUtility.MakeColorFrom0To255(190, 150, 50);
    public static readonly Color neutralColor = ColorUtility.MakeColorFrom0To255(170, 170, 170);
    public static readonly Color colonialPartyColor = ColorUtility.MakeColorFrom0To255(230, 100, 120);
    public static readonly Color cylonPartyColor = ColorUtility.MakeColorFrom0To255(150, 190, 250);
    public static readonly Color colonialGuildColor = ColorUtility.MakeColorFrom0To255(250, 150, 80);
    public static readonly Color cylonGuildColor = ColorUtility.MakeColorFrom0To255(80, 220, 200);
}
