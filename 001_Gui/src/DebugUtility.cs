using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logs to the engine's console and keeps the latest lines for the in-game debug console.
/// </summary>
public static class DebugUtility
{
    private const int MaxLines = 200;

    private static readonly List<string> lines = new List<string>();

    public static void LogInfo(string message)
    {
        Keep(message);
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Keep("ERROR: " + message);
        Debug.LogError(message);
    }

    public static IEnumerable<string> Logs()
    {
        return lines.ToArray();
    }

    private static void Keep(string line)
    {
        lines.Add(line);
        if (lines.Count > MaxLines)
        {
            lines.RemoveAt(0);
        }
    }
}
