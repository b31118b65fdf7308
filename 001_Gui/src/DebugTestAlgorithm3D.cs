/*
 * Draws the two green segments p0-p1 and p2-p3, the red line between the points p and q that
 * Algorithm3D.Distance returns for them, and a yellow line joining the points at the same
 * parameter t on both segments.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugTestAlgorithm3D : MonoBehaviour
{
    float t = 0;
    float max = 0;
    Vector3 p0 = new Vector3(0, 0, 0);
    Vector3 p1 = new Vector3(0, 0, 10);

    Vector3 p2 = new Vector3(0, 0, 1);
    Vector3 p3 = new Vector3(10, 0, 1);

    List<Vector3> list = new List<Vector3>();

    public void Start()
    {
        List<Vector3> temp = new List<Vector3>();

        // Graphs the yellow line's length over t: x maps t to -15..-5, matching the gray lines,
        // and z is divided by the largest length and scaled to 0..10.
        for (float t = 0; t <= 1; t += 0.020f)
        {
            Vector3 A = p0 + (p1 - p0) * t;
            Vector3 B = p2 + (p3 - p2) * t;

            float value = (B - A).magnitude;
            max = Mathf.Max(max, value);
            temp.Add(new Vector3(t * 10 - 15, 0, value));
        }

        foreach (Vector3 v in temp)
            list.Add(new Vector3(v.x, 0f, v.z / max * 10));
    }

    public void Update()
    {

        Debug.DrawLine(p0, p1, Color.green);
        Debug.DrawLine(p2, p3, Color.green);

        Vector3 p, q;
        Algorithm3D.Distance(p0, p1, p2, p3, out p, out q);
        Debug.DrawLine(p, q, Color.red);

        if (t > 1)
            t = 0;
        Vector3 A = p0 + (p1 - p0) * t;
        Vector3 B = p2 + (p3 - p2) * t;

        Debug.DrawLine(A, B, Color.yellow);
        // Advancing by half the frame time makes the yellow line sweep the segments once every two
        // seconds.
        t += Time.deltaTime / 2.0f;

        float d0 = -15;
        float d1 = -5;

        Debug.DrawLine(new Vector3(d0, 0, 0), new Vector3(d0, 0, 10), Color.gray);
        Debug.DrawLine(new Vector3(d1, 0, 0), new Vector3(d1, 0, 10), Color.gray);

        BgoDebug.DrawPath(list.ToArray(), Color.magenta);
    }
}
