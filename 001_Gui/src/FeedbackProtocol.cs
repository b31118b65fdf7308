// Tells the server which windows the player opens and closes.
public class FeedbackProtocol : BgoProtocol
{
    /// <summary>
    /// Written as the first ushort of each report.
    /// </summary>
    public enum Request : ushort
    {
        UiElementShown = 1,
        UiElementHidden = 2
    }

    /// <summary>
    /// Names the window in each report; it is written as a ushort after the request code.
    /// </summary>
    public enum UiElementId : ushort
    {
        ShopWindow = 1,
        ShipShop = 2,
        RepairWindow = 3,
        ChangeAmmoMenu = 4,
        ShipCustomizationWindow = 5
    }

    public FeedbackProtocol() : base(ProtocolID.Feedback) { }

    /// <summary>
    /// The as cast gives null if the manager holds some other type under Feedback.
    /// </summary>
    public static FeedbackProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Feedback) as FeedbackProtocol;
    }

    public void ReportUiElementShown(UiElementId element)
    {
        Report(Request.UiElementShown, element);
    }

    public void ReportUiElementHidden(UiElementId element)
    {
        Report(Request.UiElementHidden, element);
    }

    /// <summary>
    /// Each report is two ushorts: the request code first, then the element.
    /// </summary>
    private void Report(Request request, UiElementId element)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        bw.Write((ushort)element);
        SendMessage(bw);
    }
}
