/*
 * Waits for the level UI to be installed, then walks the player's mailbox and hooks each mail that
 * carries items. When a hooked mail's card finishes loading and is a tournament popup mail, a
 * reward popup is created under the windows canvas and given the mail to display.
 */
using Bigpoint.Core.Mvc.View;

using UnityEngine;

public class MailMediator : View<Message>
{
    public const string NAME = "MailMediator";

    public MailMediator() : base("MailMediator")
    {
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.LevelUiInstalled);
    }

    public override void ReceiveMessage(Bigpoint.Core.Mvc.Messaging.IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.LevelUiInstalled:
                ProcessMails(Game.Me.MailBox);
                break;
        }
    }

    private void ProcessMails(MailList mails)
    {
        for (int i = 0; i < mails.Count; i++)
        {
            var mail = mails[i];
            // Mails without items are skipped, so only item-bearing mails can ever open a popup.
            if(mail.Items.Count == 0)
                continue;

            mail.Card.IsLoaded.AddHandler(() =>
            {
                switch (mail.Card.Type)
                {
                    case MailTemplateCard.MailType.TgbPopupMail:
                        var popup = CreateView();
                        popup.Display(mail);
                        break;
                }
            });
        }
    }

    private TournamentRewardPopup CreateView()
    {
        var popup = UguiTools.CreateChild("TournamentRewardPopup/TournamentRewardPopup", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
        var popupComp = popup.GetComponent<TournamentRewardPopup>();
        // The popup is created inactive; making it visible is left to Display.
        popupComp.gameObject.SetActive(false);

        return popupComp;
    }
}
