using UnityEngine;

public static class Algorithm3D
{
    // The point at t (0 to 1) of the cubic Bezier curve from p0 to p3 with control points p1 and p2.
    public static Vector3 CubicBezierCurves(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }

    // The distance between the segments p0-p1 and p2-p3, with p and q the closest points on them.
    public static float Distance(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, out Vector3 p, out Vector3 q)
    {
        Vector3 d1 = p1 - p0;
        Vector3 d2 = p3 - p2;
        Vector3 r = p0 - p2;
        float a = Vector3.Dot(d1, d1);
        float e = Vector3.Dot(d2, d2);
        float f = Vector3.Dot(d2, r);
        float s;
        float t;
        if (a <= Mathf.Epsilon && e <= Mathf.Epsilon)
        {
            s = t = 0f;
        }
        else if (a <= Mathf.Epsilon)
        {
            s = 0f;
            t = Mathf.Clamp01(f / e);
        }
        else
        {
            float c = Vector3.Dot(d1, r);
            if (e <= Mathf.Epsilon)
            {
                t = 0f;
                s = Mathf.Clamp01(-c / a);
            }
            else
            {
                float b = Vector3.Dot(d1, d2);
                float denom = a * e - b * b;
                // Parallel segments: any s works, 0 is taken.
                s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                t = (b * s + f) / e;
                if (t < 0f)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else if (t > 1f)
                {
                    t = 1f;
                    s = Mathf.Clamp01((b - c) / a);
                }
            }
        }
        p = p0 + d1 * s;
        q = p2 + d2 * t;
        return (p - q).magnitude;
    }

    // The Euler angles equal to angles (modulo 360 per axis) that lie within 180 degrees of norm.
    public static Vector3 NormalizeEuler(Vector3 norm, Vector3 angles)
    {
        return new Vector3(norm.x + Mathf.DeltaAngle(norm.x, angles.x),
                           norm.y + Mathf.DeltaAngle(norm.y, angles.y),
                           norm.z + Mathf.DeltaAngle(norm.z, angles.z));
    }
}
