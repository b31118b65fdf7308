/*
 * Relays name-check results to the character creation window: the window is looked up when
 * CharacterCreationStarted arrives, NameAccepted makes it send the name and avatar and then
 * detaches this mediator, and NameRejected lets it show the rejection.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;


public class CharacterCreationMediator : View<Message>
{
    public const string NAME = "CharacterCreationMediator";
    
    private CharacterCreationWindow view;


    public CharacterCreationMediator() : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.CharacterCreationStarted);
        AddMessageInterest(Message.NameAccepted);
        AddMessageInterest(Message.NameRejected);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.CharacterCreationStarted:
                // Must arrive before either name message; view is null until then, and both name
                // cases call into it.
                view = Object.FindObjectOfType<CharacterCreationWindow>();
                if (view == null)
                {
                    Debug.LogError("Character Creation window not found!");
                }
                break;
            case Message.NameAccepted:
                Debug.Log("Name accepted, sending Request.ChooseName and Request.CreateAvatar");
                view.OnNameAccepted();
                OwnerFacade.DetachView(NAME);
                break;
            case Message.NameRejected:
                view.OnNameRejected();
                break;
        }
    }
}
