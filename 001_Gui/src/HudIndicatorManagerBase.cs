/*
 * CreateIndicator first looks in the mapping, then the cache, then NewIndicator, and binds the
 * result to its target. RemoveIndicator unmaps an indicator and hands it to the cache, destroying
 * it if the cache refuses it. Input bindings, option settings, visibility and the per-frame update
 * are forwarded only to indicators currently in the mapping.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps one HUD indicator per target. Indicators of kinds that come and go often (missiles,
/// mines) are parked in the indicator cache when removed and reused for the next target of the
/// same kind.
/// </summary>
public abstract class HudIndicatorManagerBase : IGUIRenderable
{
    /// <summary>
    /// Holds only live indicators. Parked ones are removed from it, so the broadcasts below never
    /// reach them.
    /// </summary>
    private readonly Dictionary<ISpaceEntity, HudIndicatorBase> indicatorMapping = new Dictionary<ISpaceEntity, HudIndicatorBase>();
    private bool isRendered = true;

    public Dictionary<ISpaceEntity, HudIndicatorBase> IndicatorMapping
    {
        get { return indicatorMapping; }
    }

    public virtual bool IsRendered
    {
        get { return isRendered; }
        set { isRendered = value; }
    }

    // A new indicator for the kind of target, not yet bound to it.
    protected abstract HudIndicatorBase NewIndicator(ISpaceEntity target);

    public HudIndicatorBase CreateIndicator(ISpaceEntity target)
    {
        HudIndicatorBase indicator;
        if (indicatorMapping.TryGetValue(target, out indicator))
        {
            // A repeated call for the same target returns the existing indicator instead of adding
            // a duplicate key.
            return indicator;
        }
        if (HudIndicatorCache.Instance.TryPopCachedIndicator(target.SpaceEntityType, out indicator))
        {
            indicator.gameObject.SetActive(true);
        }
        else
        {
            indicator = NewIndicator(target);
            if (indicator == null)
            {
                // Nothing is recorded when no indicator can be made, so the caller gets null and a
                // later call tries again.
                return null;
            }
        }
        indicator.Target = target;
        indicatorMapping.Add(target, indicator);
        return indicator;
    }

    public void RemoveIndicator(ISpaceEntity target)
    {
        HudIndicatorBase indicator;
        if (!indicatorMapping.TryGetValue(target, out indicator))
        {
            return;
        }
        indicatorMapping.Remove(target);
        // Once unmapped, an indicator is either kept by the cache or has its game object
        // destroyed.
        if (!HudIndicatorCache.Instance.TryCacheIndicator(indicator, target))
        {
            UnityEngine.Object.Destroy(indicator.gameObject);
        }
    }

    public void RemoveAllIndicators()
    {
        // The keys are copied first because RemoveIndicator removes entries from the dictionary,
        // which would break a direct enumeration.
        foreach (ISpaceEntity target in new List<ISpaceEntity>(indicatorMapping.Keys))
        {
            RemoveIndicator(target);
        }
        // This runs after the loop, so it also covers the indicators just handed to the cache.
        HudIndicatorCache.Instance.ClearAllIndicatorCaches();
    }

    public bool HasIndicatorFor(ISpaceEntity target)
    {
        return indicatorMapping.ContainsKey(target);
    }

    public bool TryFindIndicator(ISpaceEntity target, out HudIndicatorBase indicator)
    {
        return indicatorMapping.TryGetValue(target, out indicator);
    }

    public bool TryFindIndicatorComponent<T>(ISpaceEntity target, out T component)
    {
        HudIndicatorBase indicator;
        if (indicatorMapping.TryGetValue(target, out indicator))
        {
            // Also false when the target has an indicator that lacks a component of type T.
            return indicator.TryGetHudIndicatorComponent(out component);
        }
        component = default(T);
        return false;
    }

    public void UpdateVisibility(ISpaceEntity target)
    {
        HudIndicatorBase indicator;
        if (indicatorMapping.TryGetValue(target, out indicator))
        {
            indicator.UpdateVisibility();
        }
    }

    public void ApplyInputBindings(InputBinder inputBinder)
    {
        foreach (HudIndicatorBase indicator in indicatorMapping.Values)
        {
            indicator.ApplyInputBindings(inputBinder);
        }
    }

    public void ApplyOptionsSetting(UserSetting setting, object data)
    {
        foreach (HudIndicatorBase indicator in indicatorMapping.Values)
        {
            indicator.ApplyOptionsSetting(setting, data);
        }
    }

    // Moves every indicator to where its target is on screen; called once a frame.
    public void RemoteLateUpdate()
    {
        // While not rendered, indicators are not moved and keep their last positions until
        // IsRendered becomes true.
        if (!isRendered)
        {
            return;
        }
        foreach (HudIndicatorBase indicator in indicatorMapping.Values)
        {
            indicator.RemoteLateUpdate();
        }
    }
}
