/*
 * Lazily created singleton that keeps the live Window instances in registration order. Find
 * returns the first registered window assignable to T, or null, and FindAll collects every match
 * into a new list; both scan the whole list linearly. Duplicates are not prevented: registering a
 * window twice adds two entries, and each unregister removes only the first one.
 */
using System.Collections.Generic;

public class WindowManager {

    private static WindowManager instance = null;

    public static WindowManager Instance
    {
        get
        {
            return instance ?? (instance = new WindowManager());
        }
    }

    private readonly List<Window> registeredWindows;

    public WindowManager()
    {
        registeredWindows = new List<Window>();
    }

    public void RegisterWindow(Window window)
    {
        registeredWindows.Add(window);
    }

    public void UnregisterWindow(Window window)
    {
        registeredWindows.Remove(window);
    }

    public T Find<T>() where T : Window
    {
        foreach (var window in registeredWindows)
        {
            if (window is T)
            {
                return window as T;
            }
        }

        return null;
    }

    public IList<T> FindAll<T>() where T : Window
    {
        IList<T> foundWindows = new List<T>();

        foreach (var window in registeredWindows)
        {
            if (window is T)
            {
                foundWindows.Add(window as T);
            }
        }

        return foundWindows;
    }
}
