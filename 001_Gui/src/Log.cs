/*
 * Thin wrappers over Unity's console: Add and Info log plainly, Warning logs as a warning, and
 * DebugInfo logs conditionally.
 */
using UnityEngine;

public static class Log
{
    public static void Add(string message)
    {
        Debug.Log(message);
    }

    public static void Add(string message, object value)
    {
        // The message and the value are joined with one space, e.g. "Speed 3".
        Debug.Log(message + " " + value);
    }

    public static void Info(string message)
    {
        Debug.Log(message);
    }

    public static void Warning(string message)
    {
        Debug.LogWarning(message);
    }

    // Only development builds write these.
    public static void DebugInfo(object message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(message);
        }
    }
}
