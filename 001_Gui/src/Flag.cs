/*
 * The implicit bool conversion works out whether a flag holds: it checks the flag's own set state,
 * each dependency flag in turn, and that each tracked engine object still exists. Set and
 * AddHandler call Check, which runs and clears the waiting handlers and then has each dependent
 * flag check itself, so setting one flag can fire handlers further along the chain. Schedule
 * builds a one-off flag around a single handler.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds once it is Set and every dependency holds: other flags, the IsLoaded flag of a loadable,
/// and the lifetime of an engine object. Handlers run once, as soon as the flag holds.
/// </summary>
public class Flag
{
    private bool isSet;
    private readonly List<Flag> dependencies = new List<Flag>();
    private readonly List<UnityEngine.Object> lifetimes = new List<UnityEngine.Object>();
    private readonly List<Flag> dependents = new List<Flag>();
    private readonly List<SignalHandler> handlers = new List<SignalHandler>();

    public Flag IsLoaded
    {
        get { return this; }
    }

    /// <summary>
    /// A null flag counts as false.
    /// </summary>
    public static implicit operator bool(Flag flag)
    {
        if (flag == null || !flag.isSet)
        {
            return false;
        }
        foreach (Flag dependency in flag.dependencies)
        {
            if (!dependency)
            {
                return false;
            }
        }
        foreach (UnityEngine.Object lifetime in flag.lifetimes)
        {
            if (lifetime == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Set comes last, so the handler runs at once if every dependency already holds, or later when
    /// the last of them is set.
    /// </summary>
    public static void Schedule(SignalHandler handler, params object[] dependencies)
    {
        Flag flag = new Flag();
        flag.Depend(dependencies);
        flag.AddHandler(handler);
        flag.Set();
    }

    public void Set()
    {
        isSet = true;
        Check();
    }

    /// <summary>
    /// Unset does not call back handlers that have already run, and it tells no dependents.
    /// </summary>
    public void Unset()
    {
        isSet = false;
    }

    public void Depend(params object[] dependencies)
    {
        foreach (object dependency in dependencies)
        {
            if (dependency is Flag)
            {
                DependOnFlag((Flag)dependency);
                continue;
            }
            // An ILoadable adds its IsLoaded flag. An object that is also a UnityEngine.Object is
            // tracked for its lifetime as well.
            if (dependency is ILoadable)
            {
                DependOnFlag(((ILoadable)dependency).IsLoaded);
            }
            if (dependency is UnityEngine.Object)
            {
                lifetimes.Add((UnityEngine.Object)dependency);
            }
            else if (dependency is IEnumerable && !(dependency is ILoadable))
            {
                // A collection is flattened, so a list of loadables adds each item as its own
                // dependency.
                foreach (object item in (IEnumerable)dependency)
                {
                    Depend(item);
                }
            }
        }
    }

    public void AddHandler(SignalHandler handler)
    {
        handlers.Add(handler);
        Check();
    }

    private void DependOnFlag(Flag dependency)
    {
        dependencies.Add(dependency);
        dependency.dependents.Add(this);
    }

    private void Check()
    {
        if (!this)
        {
            return;
        }
        // Handlers are copied and cleared before they run, so each runs once, even if it calls Set
        // or AddHandler again.
        SignalHandler[] ready = handlers.ToArray();
        handlers.Clear();
        foreach (SignalHandler handler in ready)
        {
            handler();
        }
        // Dependents are checked from a copy, so the list may change while they run.
        foreach (Flag dependent in dependents.ToArray())
        {
            dependent.Check();
        }
    }
}
