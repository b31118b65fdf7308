using UnityEngine;

public static class BgoDebug
{
    public static void DrawPath(Vector3[] points, Color color)
    {
        for (int i = 1; i < points.Length; i++)
        {
            Debug.DrawLine(points[i - 1], points[i], color);
        }
    }

    // The path, and at each point a line of the given length along the normal.
    public static void DrawPathWithNormal(Vector3[] points, Vector3 normal, float length, Color color)
    {
        DrawPath(points, color);
        foreach (Vector3 point in points)
        {
            Debug.DrawLine(point, point + normal * length, color);
        }
    }

    public static GUISkin LoadDebugSkin()
    {
        return Resources.Load("GUI/DebugSkin") as GUISkin;
    }
}
