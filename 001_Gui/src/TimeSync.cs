using System;

/// <summary>
/// The server's clock, in seconds since 1970 (UTC): the local clock moved by the difference the
/// server's latest time showed. Read once a frame (Update), so every reader in a frame sees the same
/// time.
/// </summary>
public class TimeSync
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private double offset;
    private double sectorOrigin;
    private double now;

    public TimeSync()
    {
        Update();
    }

    public double ServerTime
    {
        get { return now; }
    }

    // Seconds since the time origin of the current sector.
    public double SectorTime
    {
        get { return now - sectorOrigin; }
    }

    public DateTime ServerDateTime
    {
        get { return Epoch.AddSeconds(now); }
    }

    public DateTime ServerLocalDateTime
    {
        get { return ServerDateTime.ToLocalTime(); }
    }

    public TimeSpan TimeTillMidnight
    {
        get { return ServerDateTime.Date.AddDays(1) - ServerDateTime; }
    }

    public void Update()
    {
        now = LocalTime() + offset;
    }

    // Called with the time (milliseconds since 1970) a server reply carries.
    public void SetServerTime(long serverMilliseconds)
    {
        offset = serverMilliseconds / 1000.0 - LocalTime();
        Update();
    }

    // The sector's time origin comes in milliseconds since 1970, like the server's other times.
    public void StartSync()
    {
        sectorOrigin = SpaceLevel.GetLevel().TimeOrigin / 1000.0;
        Update();
    }

    private static double LocalTime()
    {
        return (DateTime.UtcNow - Epoch).TotalSeconds;
    }
}
