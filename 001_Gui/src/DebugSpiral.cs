/*
 * Builds, on wake, a sampled spiral of three turns whose radius widens from 1 to 10 while its
 * depth runs from 0 to 6, and draws it each frame as a red path.
 */
using System.Collections.Generic;

using UnityEngine;

public class DebugSpiral : MonoBehaviour
{
    private Vector3[] points;

    void Awake()
    {
        List<Vector3> result = new List<Vector3>();
        float count = 3;
        float lenght = 6;
        float r1 = 1f;
        float r2 = 10;

        float distanceOld = 0.01f;
        float distanceToCreate = 0.02f;

        float distanceMax = 1f;
        float step = 0.01f;

        Vector3 old = new Vector3();
        // for test
        for (float f = 0; f < 1; f += step)
        {
            Vector3 cur = F(f, count, lenght, r1, r2);

            // A sample is kept only when it lies farther than distanceMax from the last kept one,
            // starting from the origin with a threshold of 1; after each keep the threshold is
            // redrawn between 0.01 and 0.02.
            if ((cur - old).magnitude > distanceMax)
            {
                distanceMax = Mathf.Lerp(distanceOld, distanceToCreate, UnityEngine.Random.value);
                old = cur;
                result.Add(cur);
            }
        }

        points = result.ToArray();
    }


    void Update()
    {
        BgoDebug.DrawPathWithNormal(points, Vector3.left, 0.1f, Color.red);
    }

    private Vector3 F(float t, float count, float lenght, float r1, float r2)
    {
        float angleX = Mathf.Lerp(0, 2 * Mathf.PI * count, t);
        float angleY = Mathf.Lerp(0, 2 * Mathf.PI * count, t);
        float r = Mathf.Lerp(r1, r2, t);
        float radius = Mathf.Lerp(0, lenght, t);

        return new Vector3(
                Mathf.Sin(angleX) * r,
                Mathf.Cos(angleY) * r,
                radius);
    }
}
