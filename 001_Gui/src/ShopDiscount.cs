using UnityEngine;

/// <summary>
/// A percentage off that lasts a number of seconds from when the server sent it.
/// </summary>
public class ShopDiscount
{
    private readonly int percentage;
    private readonly float endTime;

    public ShopDiscount(int percentage, int seconds)
    {
        this.percentage = percentage;
        this.endTime = Time.realtimeSinceStartup + seconds;
    }

    public int Percentage
    {
        get { return percentage; }
    }

    public int Duration
    {
        get { return Mathf.Max(0, Mathf.CeilToInt(endTime - Time.realtimeSinceStartup)); }
    }

    public bool HasExpired()
    {
        return Duration == 0;
    }

    public float ApplyDiscount(float price)
    {
        return price * (100 - percentage) / 100f;
    }
}
