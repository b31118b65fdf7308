/*
 * Pools deactivated indicators so they can be reused for missile and mine targets, with one stack
 * per entity type. The stacks come from the single shared instance. TryCacheIndicator deactivates
 * an indicator and stores it, TryPopCachedIndicator hands a stored one back after resetting its
 * state, and ClearAllIndicatorCaches destroys all stored indicators.
 */
using System.Collections.Generic;
using UnityEngine;


public class HudIndicatorCache
{
    /// <summary>
    /// This limit applies to each stack on its own, so up to 200 missile and 200 mine indicators
    /// can be held.
    /// </summary>
    const int CACHE_SIZE = 200;
    private readonly Stack<HudIndicatorBase> missileIndicatorCache;
    private readonly Stack<HudIndicatorBase> mineIndicatorCache;
    private readonly List<Stack<HudIndicatorBase>> cacheList;

    private HudIndicatorCache()
    {
        cacheList = new List<Stack<HudIndicatorBase>>();
        cacheList.Add(missileIndicatorCache = new Stack<HudIndicatorBase>());
        cacheList.Add(mineIndicatorCache = new Stack<HudIndicatorBase>());
    }

    private static readonly HudIndicatorCache instance = new HudIndicatorCache();

    public static HudIndicatorCache Instance
    {
        get { return instance; }
    }

    public void ClearAllIndicatorCaches()
    {
        foreach (Stack<HudIndicatorBase> cache in cacheList)
        {
            // Each popped indicator's game object is destroyed, so pooled indicators must not be
            // referenced elsewhere.
            for (int i = cache.Count - 1; i >= 0; --i)
            {
                HudIndicatorBase indicator = cache.Pop();
                UnityEngine.Object.Destroy(indicator.gameObject);
            }
            cache.Clear();
        }
    }

    public bool TryCacheIndicator(HudIndicatorBase hudIndicator, ISpaceEntity target)
    {
        // Only space-object targets are considered; any other target type leaves the indicator
        // with the caller.
        if (target.TargetType != TargetType.SpaceObject)
        {
            return false;
        }

        SpaceObject spaceObject = target as SpaceObject;

        SpaceEntityType entityType = spaceObject.SpaceEntityType;
        Stack<HudIndicatorBase> indicatorCache;

        // For a missile or mine, true is returned even when the stack is full and the indicator
        // was not stored.
        if (TryGetIndicatorCache(entityType, out indicatorCache))
        {
            if (indicatorCache.Count < CACHE_SIZE)
            {
                hudIndicator.gameObject.SetActive(false);
                indicatorCache.Push(hudIndicator);
            }
            return true;
        }

        return false;
    }

    public bool TryPopCachedIndicator(SpaceEntityType entityType, out HudIndicatorBase cachedIndicator)
    {
        Stack<HudIndicatorBase> indicatorCache;
        if (TryGetIndicatorCache(entityType, out indicatorCache) && indicatorCache.Count > 0)
        {
            cachedIndicator = indicatorCache.Pop();
            // Resetting clears the previous target and visibility so that the reused indicator
            // starts fresh.
            cachedIndicator.ResetStates();
            return true;
        }

        cachedIndicator = null;
        return false;
    }

    private bool TryGetIndicatorCache(SpaceEntityType entityType, out Stack<HudIndicatorBase> indicatorCache)
    {
        switch (entityType)
        {
            case SpaceEntityType.Missile:
                indicatorCache = missileIndicatorCache;
                return true;
            case SpaceEntityType.Mine:
                indicatorCache = mineIndicatorCache;
                return true;
            default:
                indicatorCache = null;
                return false;
        }
    }
}
