/*
 * Message for the CameraBehaviorChanged id that carries the previous and the new camera behavior;
 * Data exposes only the new one.
 */
using Bigpoint.Core.Mvc.Messaging;

public class SpaceCameraBehaviorChangeMessage : IMessage<Message>
{
    readonly ISpaceCameraBehavior newBehavior;
    readonly ISpaceCameraBehavior oldBehavior;

    public SpaceCameraBehaviorChangeMessage(ISpaceCameraBehavior oldBehavior, ISpaceCameraBehavior newBehavior)
    {
        this.newBehavior = newBehavior;
        this.oldBehavior = oldBehavior;
    }

    public Message Id
    {
        get { return Message.CameraBehaviorChanged; }
    }

    public object Data
    {
        get { return newBehavior; }
        // Assignments are ignored, so Data always returns the behavior given to the constructor.
        set { }
    }

    public ISpaceCameraBehavior NewBehavior
    {
        get { return newBehavior; }
    }

    public ISpaceCameraBehavior OldBehavior
    {
        get { return oldBehavior; }
    }
}
