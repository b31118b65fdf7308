using UnityEngine;

// Lets work run at most the given number of times per second.
public class UpdateLimiter
{
    private readonly float interval;
    private float lastUpdate = float.NegativeInfinity;

    public UpdateLimiter(float updatesPerSecond)
    {
        interval = 1f / updatesPerSecond;
    }

    public bool CanUpdate()
    {
        if (Time.time - lastUpdate < interval)
        {
            return false;
        }
        lastUpdate = Time.time;
        return true;
    }
}
