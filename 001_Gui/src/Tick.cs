using System;

// A step of the server's movement simulation: tick n starts at sector time n * Duration. The
// static part follows the level's clock (Reset, then Update every frame).
public struct Tick
{
    public const double Duration = 0.1;

    private static Tick current;
    private static bool isNewTick;

    public readonly int Index;

    public Tick(int index)
    {
        Index = index;
    }

    public double Time
    {
        get { return Index * Duration; }
    }

    public static Tick Current
    {
        get { return current; }
    }

    // The tick running at the given time, i.e. the last one started at or before it.
    public static Tick Previous(double time)
    {
        return new Tick((int)Math.Floor(time / Duration));
    }

    public static void Reset(double time)
    {
        current = Previous(time);
        isNewTick = false;
    }

    public static void Update(double time)
    {
        Tick tick = Previous(time);
        isNewTick = tick.Index != current.Index;
        current = tick;
    }

    // Whether the last Update moved to another tick.
    public static bool IsNewTick()
    {
        return isNewTick;
    }

    public static bool operator <=(Tick a, Tick b)
    {
        return a.Index <= b.Index;
    }

    public static bool operator >=(Tick a, Tick b)
    {
        return a.Index >= b.Index;
    }

    public override string ToString()
    {
        return "Tick " + Index;
    }
}
