using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

/// <summary>
/// Turns an NPC docking request into a docking cutscene request, with no finish delegate.
/// </summary>
public class CutsceneTriggerEventMediator : View<Message>
{
    public new const string NAME = "CutsceneTriggerEventMediator";

    public CutsceneTriggerEventMediator()
        : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        base.AddMessageInterest(Message.DockAtNpcShipRequest);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.DockAtNpcShipRequest:
                SpaceObject target = (SpaceObject)message.Data;
                // This goes through the message bus, so the show-cutscenes setting in
                // CutsceneMediator still applies.
                FacadeFactory.GetInstance().SendMessage(Message.CutscenePlayRequest, new CutscenePlayRequestData(CutsceneId.Docking, null, target));
                break;
        }
    }
}
