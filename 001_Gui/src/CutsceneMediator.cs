/*
 * Connects the message system to the cutscene manager. It records the show-cutscenes setting from
 * SettingChangedShowCutscenes and forwards each CutscenePlayRequest to the level's
 * CutsceneManager.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

public class CutsceneMediator : View<Message>
{ 
    public new const string NAME = "CutsceneMediator";

    /// <summary>
    /// Cutscenes play until a settings message says otherwise.
    /// </summary>
    private bool showCutscenes = true;

    public CutsceneMediator()
        : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        base.AddMessageInterest(Message.CutscenePlayRequest);
        base.AddMessageInterest(Message.SettingChangedShowCutscenes);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.SettingChangedShowCutscenes:
                showCutscenes = (bool)message.Data;
                break;

            case Message.CutscenePlayRequest:
                CutscenePlayRequestData playRequestData = (CutscenePlayRequestData)message.Data;
                TriggerCutscene(playRequestData);
                break;
        }
    }

    private void TriggerCutscene(CutscenePlayRequestData playRequestData)
    {
        if (!showCutscenes)
        {
            // With cutscenes turned off, the request is dropped, but the story is still told the
            // cutscene finished, just as after a played one.
            StoryProtocol.GetProtocol().CutsceneFinished();
            return;
        }
        GameLevel.Instance.CutsceneManager.EnqueueCutscene(playRequestData);
    }
}
