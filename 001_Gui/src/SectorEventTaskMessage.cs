/*
 * Message carrying one event's task list. Its Id is always SectorEventTaskList, Data returns the
 * tasks, and assignments to Data are ignored.
 */
using System.Collections.Generic;


public class SectorEventTaskMessage : Bigpoint.Core.Mvc.Messaging.IMessage<Message>
{
    public SectorEventTaskMessage(uint eventObjectId, List<SectorEventTask> tasks)
    {
        EventObjectId = eventObjectId;
        Tasks = tasks;
    }

    public List<SectorEventTask> Tasks { get; private set; }
    public uint EventObjectId { get; private set; }

    public Message Id
    {
        get { return Message.SectorEventTaskList; }
    }

    public object Data
    {
        get { return Tasks; }
        set { }
    }
}
