using UnityEngine;

/// <summary>
/// A 2D vector in GUI space, where y grows downwards (so up is (0, -1)).
/// </summary>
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

    public static float2 up
    {
        get { return new float2(0f, -1f); }
    }

    public float magnitude
    {
        get { return Mathf.Sqrt(x * x + y * y); }
    }

    public float2 normalized
    {
        get
        {
            float length = magnitude;
            return length > 1E-05f ? this / length : zero;
        }
    }

    /// <summary>
    /// The unsigned angle to other in degrees, 0 to 180.
    /// </summary>
    public float Angle(float2 other)
    {
        return Vector2.Angle(ToV2(), other.ToV2());
    }

    /// <summary>
    /// The z of the 3D cross product; positive when other lies clockwise on screen.
    /// </summary>
    public float Cross(float2 other)
    {
        return x * other.y - y * other.x;
    }

    public Vector2 ToV2()
    {
        return new Vector2(x, y);
    }

    public static Vector2 ToV2(float2 value)
    {
        return value.ToV2();
    }

    public static float2 FromV2(Vector2 value)
    {
        return new float2(value.x, value.y);
    }

    public Vector3 ToV3XZ()
    {
        return new Vector3(x, 0f, y);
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

    public static float2 operator *(float2 a, float factor)
    {
        return new float2(a.x * factor, a.y * factor);
    }

    public static float2 operator *(float factor, float2 a)
    {
        return a * factor;
    }

    public static float2 operator /(float2 a, float divisor)
    {
        return new float2(a.x / divisor, a.y / divisor);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
