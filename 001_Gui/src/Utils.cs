/*
 * Static helpers with no shared state. They clamp each vector component to one range, split a
 * vector into length and direction, search a transform tree by name, and format times and file
 * paths for display and log lines.
 */
using System;
using UnityEngine;

public static class Utils
{
    public static Vector3 ClampVector(Vector3 vector, float min, float max)
    {
        return new Vector3(Mathf.Clamp(vector.x, min, max), Mathf.Clamp(vector.y, min, max), Mathf.Clamp(vector.z, min, max));
    }

    public static void CalculateNormalizedVectorAndMagnitude(Vector3 vector, out float magnitude, out Vector3 normalized)
    {
        magnitude = vector.magnitude;
        // A zero vector yields magnitude 0 and a zero direction instead of a division by zero.
        normalized = magnitude > 0f ? vector / magnitude : Vector3.zero;
    }

    // The first transform below root (depth first) whose name contains the text.
    public static Transform FindChildWithString(Transform root, string text)
    {
        foreach (Transform child in root)
        {
            if (child.name.Contains(text))
            {
                return child;
            }
            // A match deep under an earlier child wins over any later sibling.
            Transform found = FindChildWithString(child, text);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // Seconds as hours, minutes and seconds: "01:02:03".
    public static string FormatTime3(int seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        // TotalHours keeps hours past a day: 90061 seconds gives "25:01:01", where time.Hours
        // would wrap to 1.
        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    public static string GetFilenameFromPath(string path)
    {
        int slash = path.LastIndexOfAny(new[] { '/', '\\' });
        // Either separator counts, so "a/b\c.txt" gives "c.txt". A path without one comes back
        // unchanged.
        return slash < 0 ? path : path.Substring(slash + 1);
    }

    // A time stamp to put before log lines.
    public static string GetTime()
    {
        return "[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] ";
    }
}
