/*
 * Value maths on float2: length, normalizing, angle, cross product and operators. It also converts
 * to and from Unity vectors, where the XZ forms place y on the ground plane's z axis.
 */
using UnityEngine;

// A 2D value in GUI space (y grows downward), shared by both GUI toolkits and the layout files.
public struct float2
{
    public float x;
    public float y;

    public float2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static float2 zero
    {
        get { return new float2(0f, 0f); }
    }

    // Screen up in GUI space, where y grows downward.
    public static float2 up
    {
        get { return new float2(0f, -1f); }
    }

    public float magnitude
    {
        get { return Mathf.Sqrt(x * x + y * y); }
    }

    public float sqrMagnitude
    {
        get { return x * x + y * y; }
    }

    public float2 normalized
    {
        get
        {
            float length = magnitude;
            // A zero vector normalizes to zero instead of NaN.
            return length > 0f ? new float2(x / length, y / length) : zero;
        }
    }

    // Unsigned angle in degrees.
    public float Angle(float2 other)
    {
        float lengths = magnitude * other.magnitude;
        // If either vector has zero length, the angle is 0.
        if (lengths <= 0f)
        {
            return 0f;
        }
        // The clamp stops rounding just past ±1 from making Acos return NaN. For (1,0) and (0,1),
        // the cosine is 0 and the angle is 90.
        float cos = Mathf.Clamp((x * other.x + y * other.y) / lengths, -1f, 1f);
        return Mathf.Acos(cos) * Mathf.Rad2Deg;
    }

    public float Cross(float2 other)
    {
        // The z part of the 3D cross product: (1,0) with (0,1) gives 1, and the reverse order
        // gives -1.
        return x * other.y - y * other.x;
    }

    public Vector2 ToV2()
    {
        return new Vector2(x, y);
    }

    public static Vector2 ToV2(float2 value)
    {
        return new Vector2(value.x, value.y);
    }

    public Vector3 ToV3XZ()
    {
        // Height is 0. FromV3XZ reverses this and drops y.
        return new Vector3(x, 0f, y);
    }

    public static float2 FromV2(Vector2 value)
    {
        return new float2(value.x, value.y);
    }

    public static float2 FromV3XZ(Vector3 value)
    {
        return new float2(value.x, value.z);
    }

    public static float2 operator +(float2 a, float2 b)
    {
        return new float2(a.x + b.x, a.y + b.y);
    }

    public static float2 operator -(float2 a, float2 b)
    {
        return new float2(a.x - b.x, a.y - b.y);
    }

    public static float2 operator -(float2 a)
    {
        return new float2(-a.x, -a.y);
    }

    public static float2 operator *(float2 a, float d)
    {
        return new float2(a.x * d, a.y * d);
    }

    public static float2 operator *(float d, float2 a)
    {
        return new float2(a.x * d, a.y * d);
    }

    public static float2 operator /(float2 a, float d)
    {
        return new float2(a.x / d, a.y / d);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
