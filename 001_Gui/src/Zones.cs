// The session's zones: makes their data provider known to the views, which ask it whether the
// zones browser has anything to show.
public class Zones
{
    private readonly ZonesDataProvider dataProvider = new ZonesDataProvider();

    public Zones()
    {
        FacadeFactory.GetInstance().AddDataProvider(ZonesDataProvider.NAME, dataProvider);
    }
}
