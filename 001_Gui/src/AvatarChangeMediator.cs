using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;


/// <summary>
/// Shows the avatar change panel for as long as this mediator is attached.
/// </summary>
public class AvatarChangeMediator : View<Message>
{
    public const string NAME = "AvatarChangeMediator";

    private CharacterModification view;

    public AvatarChangeMediator() : base(NAME)
    {
        // CharacterSceneRoot has to be in the scene already; the panel is shown as soon as the
        // mediator is built.
        var root = Object.FindObjectOfType<CharacterSceneRoot>();
        view = root.characterModification;
        view.Show();
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.ConfirmAvatarChange);
        AddMessageInterest(Message.CancelAvatarChange);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.CancelAvatarChange:
            case Message.ConfirmAvatarChange:
                // After closing this window, other characters menu elements will be enabled
                // by CharacterMediator in order to get done with unlocking the rest of ui elements.
                OwnerFacade.DetachView(NAME);
                break;
        }
    }

    public override void OnBeforeDetach()
    {
        if (view != null)
        {
            // The panel is hidden, not destroyed, because it belongs to the scene root and can be
            // shown again.
            view.Hide();
        }
    }
}
