/*
 * Fixed faction, party, sector event and friend-or-foe colours, each built once from 0 to 255 RGB
 * values when the class is first used. GetFactionColor maps Colonial, Cylon and Ancient to their
 * own colours and gives the neutral grey for any other faction value.
 */
using UnityEngine;

public static class TargetColors
{
    public static readonly Color colonialColor = ColorUtility.MakeColorFrom0To255(201, 46, 71);
    public static readonly Color cylonColor = ColorUtility.MakeColorFrom0To255(122, 163, 238);
    public static readonly Color ancientColor = ColorUtility.MakeColorFrom0To255(214, 170, 60);
    public static readonly Color neutralColor = ColorUtility.MakeColorFrom0To255(190, 190, 190);
    public static readonly Color colonialPartyColor = ColorUtility.MakeColorFrom0To255(240, 110, 130);
    public static readonly Color cylonPartyColor = ColorUtility.MakeColorFrom0To255(170, 205, 255);
    public static readonly Color sectorEventColor = ColorUtility.MakeColorFrom0To255(255, 150, 0);
    public static readonly Color friendlyColor = ColorUtility.MakeColorFrom0To255(90, 200, 90);
    public static readonly Color enemyColorFoF = ColorUtility.MakeColorFrom0To255(220, 40, 40);
    public static readonly Color enemyColorFactions = ColorUtility.MakeColorFrom0To255(235, 70, 40);

    public static Color GetFactionColor(Faction faction)
    {
        switch (faction)
        {
            case Faction.Colonial:
                return colonialColor;
            case Faction.Cylon:
                return cylonColor;
            case Faction.Ancient:
                return ancientColor;
            // Any faction without its own case, including values added to the enum later, gets
            // neutral grey.
            default:
                return neutralColor;
        }
    }
}
