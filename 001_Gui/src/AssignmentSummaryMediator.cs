/*
 * CreateLevelUi builds the view once under the right sidebar's assignment root and fills it from
 * Game.Me.MissionBook, and LoadNewLevel destroys it. MissionListUpdated and TrackMission pass
 * their data on only while a view exists. The message data has to be a MissionList or a Mission
 * respectively, or the casts throw.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

// Puts the assignment list into the right sidebar of each level's UI and keeps it in step with the
// player's mission book and the mission tracked from its rows.
public class AssignmentSummaryMediator : View<Message>
{
    public const string NAME = "AssignmentSummaryMediator";

    private AssignmentSummaryWindowUgui view;

    public AssignmentSummaryMediator() : base(NAME) { }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.CreateLevelUi);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.MissionListUpdated);
        AddMessageInterest(Message.TrackMission);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.CreateLevelUi:
                // A repeated CreateLevelUi keeps the existing view but fills it again from the
                // mission book.
                if (view == null)
                {
                    view = UguiTools.CreateChild<AssignmentSummaryWindowUgui>("AccordeonSidebarRight/AssignmentSummaryWindowUgui", AccordeonSidebarRightUgui.Instance.AssignmentListRoot.transform);
                }
                view.SetMissions(Game.Me.MissionBook);
                break;
            case Message.LoadNewLevel:
                if (view != null)
                {
                    // Setting the view to null lets the next CreateLevelUi build a new view under
                    // the new level's sidebar.
                    Object.Destroy(view.gameObject);
                    view = null;
                }
                break;
            case Message.MissionListUpdated:
                // Updates that arrive while there is no view are dropped. The next CreateLevelUi
                // reads the mission book directly, so nothing is lost.
                if (view != null)
                {
                    view.SetMissions((MissionList)message.Data);
                }
                break;
            case Message.TrackMission:
                if (view != null)
                {
                    view.TrackMission((Mission)message.Data);
                }
                break;
        }
    }
}
