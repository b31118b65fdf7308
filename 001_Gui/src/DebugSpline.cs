/*
 * Samples Algorithm3D.CubicBezierCurves at t steps of 0.02, logs the distance between neighbouring
 * samples, and each frame draws the sampled path with its blue control polygon.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugSpline : MonoBehaviour
{
    List<Vector3> list = new List<Vector3>();

    Vector3 p0 = new Vector3(0, 0, 0);
    Vector3 p1 = new Vector3(0, 10, 0);
    Vector3 p2 = new Vector3(0, 10, 0);
    Vector3 p3 = new Vector3(10, 0, 0);

    public void Start()
    {
        for (float t = 0; t < 1; t += (0.020f))
            list.Add(Algorithm3D.CubicBezierCurves(p0, p1, p2, p3, t));

        // The logged gaps show how evenly equal steps of t spread points along the path.
        for (int i = 1; i < list.Count; ++i)
            Log.DebugInfo((list[i] - list[i - 1]).magnitude);
    }

    public void Update()
    {
        BgoDebug.DrawPathWithNormal(list.ToArray(), Vector3.back, 5, Color.white);
        Debug.DrawLine(p0, p1, Color.blue);
        Debug.DrawLine(p1, p2, Color.blue);
        Debug.DrawLine(p2, p3, Color.blue);
    }
}
