using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// A recorded flight path: a text file with one "time x y z" line per point, in time order.
/// </summary>
public class DebugTracer
{
    private readonly List<float> times = new List<float>();
    private readonly List<Vector3> points = new List<Vector3>();

    public void Load(string path)
    {
        times.Clear();
        points.Clear();
        foreach (string line in File.ReadAllLines(path))
        {
            string[] parts = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 4)
            {
                continue;
            }
            times.Add(Parse(parts[0]));
            points.Add(new Vector3(Parse(parts[1]), Parse(parts[2]), Parse(parts[3])));
        }
    }

    public float GetCreateTime()
    {
        return times.Count > 0 ? times[0] : 0f;
    }

    public float GetMaxTime()
    {
        return times.Count > 0 ? times[times.Count - 1] : 0f;
    }

    public Vector3 GetStartPoint()
    {
        return points.Count > 0 ? points[0] : Vector3.zero;
    }

    // The part of the path between the two times.
    public void Draw(float from, float to)
    {
        for (int i = 1; i < points.Count && times[i] <= to; i++)
        {
            if (times[i - 1] >= from)
            {
                Debug.DrawLine(points[i - 1], points[i], Color.green);
            }
        }
    }

    private static float Parse(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
