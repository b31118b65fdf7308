public class ZoneUpcoming : ZoneData
{
    /// <summary>
    /// These are seconds since the Unix epoch, which the zones browser adds to 1970-01-01 UTC.
    /// </summary>
    private readonly long startTimeUnix;

    public ZoneUpcoming(ZoneCard zoneCard, long startTimeUnix) : base(zoneCard)
    {
        this.startTimeUnix = startTimeUnix;
    }

    public override ZoneDataType ZoneDataType
    {
        get { return ZoneDataType.Upcoming; }
    }

    public long StartTimeUnix
    {
        get { return startTimeUnix; }
    }
}
