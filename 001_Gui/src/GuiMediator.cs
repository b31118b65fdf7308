using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

/// <summary>
/// Answers Game's InitUi: takes the window manager of the GUI root and tells the other mediators
/// that the UI exists.
/// </summary>
public class GuiMediator : View<Message>
{
    public new const string NAME = "GuiMediator";

    public GuiMediator() : base(NAME)
    {
    }

    public NguiWindowManager Manager { get; private set; }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.InitUi);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.InitUi:
                GuiDataProvider guiDataProvider = (GuiDataProvider)OwnerFacade.FetchDataProvider("GuiDataProvider");
                Manager = guiDataProvider.MvcRoot.WindowManager;
                OwnerFacade.SendMessage(Message.UiCreated);
                break;
        }
    }
}
