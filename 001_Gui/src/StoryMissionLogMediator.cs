/*
 * Connects the message bus to the story mission log window on the HUD. It listens for objective,
 * destroy-window and level-load messages. An objective message creates the window on first use and
 * sets its text, while a destroy or level load removes it and clears the reference, so the next
 * objective builds a new one. The window gets a dialog-log button and a skip or abandon button,
 * chosen by whether the level is a tutorial mission.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

public class StoryMissionLogMediator : View<Message>
{
    public const string NAME = "StoryMissionLogMediator";

    public StoryMissionLogMediator() : base(NAME) { }

    private StoryMissionLogUi _storyMissionLog;

    public override void OnAfterAttach()
    {
        // Only these three message ids are routed to ReceiveMessage.
        AddMessageInterest(Message.StoryMissionLogAddObjective);
        AddMessageInterest(Message.StoryMissionLogDestroyWindow);
        AddMessageInterest(Message.LoadNewLevel);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.StoryMissionLogAddObjective:
                // The message data must be a string, and any other type throws
                // InvalidCastException.
                var missionObjective = (string)message.Data;
                StoryMissionLog.SetupMissionObjectiveText(missionObjective);
                break;
            case Message.StoryMissionLogDestroyWindow:
            case Message.LoadNewLevel:
                CloseStoryMissionWindow();
                break;
            default:
                break;
        }
    }

    private StoryMissionLogUi StoryMissionLog
    {
        get
        {
            // The window is created on first access and cached until CloseStoryMissionWindow
            // clears it.
            return _storyMissionLog ?? (_storyMissionLog = CreateStoryMissionLog());
        }
    }

    private void CloseStoryMissionWindow()
    {
        if (_storyMissionLog == null)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, but clearing the field now means a later
        // objective in the same frame builds a fresh window.
        UnityEngine.Object.Destroy(_storyMissionLog.gameObject);
        _storyMissionLog = null;
    }

    private bool IsTutorialMission
    {
        get
        {
            // The current level must be a SpaceLevel, or the null from the cast is dereferenced.
            return (GameLevel.Instance as SpaceLevel).IsTutorialMission;
        }
    }

    private StoryMissionLogUi CreateStoryMissionLog()
    {
        // The window is created as a child of the HUD canvas.
        StoryMissionLogUi storyMissionLogUi = UguiTools.CreateChild<StoryMissionLogUi>("StoryMissionLogUgui", UguiTools.GetCanvas(BsgoCanvas.Hud).transform);
        storyMissionLogUi.SetupDialogButton(Gui.Tools.ParseMessage("%$bgo.story_mission_log.button_dialog_log%"), delegate
        {
            // The dialog button opens the picture-notification history of the message box manager.
            Game.GUIManager.Find<MessageBoxManager>().ShowPictureNotifyHistory();
        });
        // Tutorial missions get the skip label and SkipDialogAction, and all other missions get
        // the abandon label and AbandonDialogAction.
        if (IsTutorialMission)
        {
            storyMissionLogUi.SetupSkipButton(Gui.Tools.ParseMessage("%$bgo.story_mission_log.button_skip%"), AbandonMissionButton.SkipDialogAction);
        }
        else
        {
            storyMissionLogUi.SetupSkipButton(Gui.Tools.ParseMessage("%$bgo.story_mission_log.button_abandon%"), AbandonMissionButton.AbandonDialogAction);
        }
        return storyMissionLogUi;
    }
}
