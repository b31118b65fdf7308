/*
 * Listens for sector event messages and forwards each one to a SectorEventManager. The manager is
 * created on the first LoadNewLevel, so the other messages expect that message to have arrived
 * first. Every level load clears all trackers.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;


public class SectorEventMediator : View<Message>
{
    public const string NAME = "SectorEventMediator";
    private SectorEventManager eventManager;
    private DynamicEventPanel dynamicEventPanel;
    private bool   showCombatGui = true;

    public SectorEventMediator() : base(NAME) {}

    #region IMediator Interface members

	public override void OnAfterAttach()
	{
        // Registers the five messages that ReceiveMessage handles.
        AddMessageInterest(Message.SectorEventStateChanged);
        AddMessageInterest(Message.SectorEventTaskList);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.SectorEventTerminated);
        AddMessageInterest(Message.SectorEventReward);

	}

    #endregion

    #region IMessageObserver Interface members

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.LoadNewLevel:
                // Created once and reused on later level loads.
                if (eventManager == null)
                {
                    eventManager = new SectorEventManager();
                }
                eventManager.RemoveAllTrackers();
                break;
            case Message.SectorEventStateChanged:
                var eventStateUpdate = (SectorEventStateUpdate)message.Data;
                eventManager.UpdateEventState(eventStateUpdate);
                break;
            case Message.SectorEventTaskList:
                // The task list is read from the message object itself, not from its Data.
                var taskMessage = (SectorEventTaskMessage) message;
                eventManager.UpdateEventTasks(taskMessage.EventObjectId,  taskMessage.Tasks);
                break;
            case Message.SectorEventTerminated:
                // The payload here is the event object id as a boxed uint.
                var eventObjectId = (uint) message.Data;
                eventManager.RemoveEvent(eventObjectId);
                break;
            case Message.SectorEventReward:
                eventManager.ShowReward((SectorEventReward)message.Data);
                break;
        }
    }
    #endregion

}
