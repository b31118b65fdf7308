// A zone the zones browser lists: its card, and whether it runs now or is still to come.
public abstract class ZoneData
{
    private readonly ZoneCard zoneCard;

    protected ZoneData(ZoneCard zoneCard)
    {
        this.zoneCard = zoneCard;
    }

    public abstract ZoneDataType ZoneDataType { get; }

    public ZoneCard ZoneCard
    {
        get { return zoneCard; }
    }
}
