/*
 * Builds the strings "0" to "19999" once, when the type is initialized, so that distance labels in
 * that range reuse those strings and avoid allocation.
 */
using UnityEngine;

/// <summary>
/// Caches the string representations of distances to avoid allocations.
/// </summary>
public class HudIndicatorDistanceStringCache
{
    const int ENTRIES = 20000;
    private static string[] distanceStrings;
    private readonly UIAtlas uiAtlas;

    private HudIndicatorDistanceStringCache()
    {
        distanceStrings = new string[ENTRIES];
        for (int i = 0; i < ENTRIES; i++)
        {
            distanceStrings[i] = i.ToString();
        }
    }

    private static readonly HudIndicatorDistanceStringCache instance = new HudIndicatorDistanceStringCache();

    public static HudIndicatorDistanceStringCache Instance
    {
        get { return instance; }
    }

    public string GetDistanceString(int distance)
    {
        // Distances of 20000 or more are converted on each call and create a new string.
        if (distance >= ENTRIES)
        {
            return distance.ToString();
        }
        return distanceStrings[distance];
    }
}
