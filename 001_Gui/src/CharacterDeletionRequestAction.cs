/*
 * Attaches a newly built CharacterDeletionMediator to the owning facade whenever this action
 * executes.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.Controller;


public class CharacterDeletionRequestAction : Action<Message>
{
    public override void Execute(IMessage<Message> message)
    {
        OwnerFacade.AttachView(new CharacterDeletionMediator());
    }
}
