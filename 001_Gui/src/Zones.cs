using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

// The session's zones: keeps the zone list of the zones data provider as zone messages arrive and
// tells the views (ZoneDataUpdated) after each change. The zones browser is opened and closed here
// with that list.
public class Zones : View<Message>
{
    public const string NAME = "Zones";

    private readonly ZonesDataProvider dataProvider = new ZonesDataProvider();

    private ZonesBrowserUi browser;

    public Zones() : base(NAME)
    {
        FacadeFactory.GetInstance().AddDataProvider(ZonesDataProvider.NAME, dataProvider);
        FacadeFactory.GetInstance().AttachView(this);
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.ClearZoneData);
        AddMessageInterest(Message.AddZoneData);
        AddMessageInterest(Message.ToggleZonesBrowser);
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
            case Message.ToggleZonesBrowser:
                ToggleBrowser();
                return;
        }
        SendMessage(Message.ZoneDataUpdated, dataProvider.Zones);
    }

    private void ToggleBrowser()
    {
        if (browser != null)
        {
            browser.DestroyWindow();
            browser = null;
            return;
        }
        browser = UguiTools.CreateChild<ZonesBrowserUi>("ZonesBrowser/ZonesBrowserUgui", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
        // A copy: the browser sorts it and drops the zones below the player's level.
        browser.InjectData(new List<ZoneData>(dataProvider.Zones));
    }
}
