/*
 * Handles a message whose data is a collection of space objects, subscribing each one whose
 * AutoSubscribe flag is set and skipping the rest.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;

public class AutoSubscribeAction : Action<Message>
{
    public override void Execute(IMessage<Message> message)
    {
        IEnumerable<SpaceObject> spaceObjectCollection = (IEnumerable<SpaceObject>)message.Data;

        foreach (SpaceObject spaceObject in spaceObjectCollection)
        {
            if (spaceObject.AutoSubscribe)
                spaceObject.Subscribe();
        }
    }
}
