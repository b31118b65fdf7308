using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

// The session's zones: keeps the zone list of the zones data provider as zone messages arrive and
// tells the views (ZoneDataUpdated) after each change.
public class Zones : View<Message>
{
    public const string NAME = "Zones";

    private readonly ZonesDataProvider dataProvider = new ZonesDataProvider();

    public Zones() : base(NAME)
    {
        FacadeFactory.GetInstance().AddDataProvider(ZonesDataProvider.NAME, dataProvider);
        FacadeFactory.GetInstance().AttachView(this);
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.ClearZoneData);
        AddMessageInterest(Message.AddZoneData);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.ClearZoneData:
                dataProvider.Zones.Clear();
                break;
            case Message.AddZoneData:
                dataProvider.Zones.Add((ZoneData)message.Data);
                break;
        }
        SendMessage(Message.ZoneDataUpdated, dataProvider.Zones);
    }
}
