/*
 * Builds the deletion dialog under the character-menu canvas as soon as it is constructed, hands
 * it a null character service, and destroys the dialog's game object when detached, which happens
 * on a CancelCharacterDeletion message.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;


public class CharacterDeletionMediator : View<Message>
{
    public const string NAME = "CharacterDeletionMediator";

    private CharacterDeletionDialog view;

    public CharacterDeletionMediator() : base(NAME)
    {
        view = CreateView();
        view.SetCharacterService(null);
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.CancelCharacterDeletion);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.CancelCharacterDeletion:
                OwnerFacade.DetachView(NAME);
                break;
        }
    }

    public override void OnBeforeDetach()
    {
        if (view != null)
        {
            Object.Destroy(view.gameObject);
        }
    }

    private CharacterDeletionDialog CreateView()
    {
        return UguiTools.CreateChild<CharacterDeletionDialog>("CharacterMenu/DeleteDialog", UguiTools.GetCanvas(BsgoCanvas.CharacterMenu).transform);
    }
}
