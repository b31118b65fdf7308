public class ZoneActive : ZoneData
{
    private readonly long endTimeUnix;

    // An end time of 0 marks a zone that stays open.
    public ZoneActive(ZoneCard zoneCard, long endTimeUnix) : base(zoneCard)
    {
        this.endTimeUnix = endTimeUnix;
    }

    public override ZoneDataType ZoneDataType
    {
        get { return ZoneDataType.Active; }
    }

    public long EndTimeUnix
    {
        get { return endTimeUnix; }
    }

    public bool IsNeverEnding
    {
        get { return endTimeUnix == 0; }
    }
}
