/*
 * Holds the player's selection under the name NAME in a facade and changes it on three request
 * messages handled by one nested action. A new main target is sent to the server through
 * GameProtocol and then announced as SelectedTargetChanged with the old and new targets. Waypoint
 * changes are announced only when the set really changed, while multi-target changes raise no
 * message. Designation requests keep no state here and are passed straight back out as
 * TargetDesignationChanged.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Facade;
using Bigpoint.Core.Mvc.Messaging;

// The player's selection: one main target, the targets of multi-target abilities and the waypoints.
// The requests to change it reach it through the action it registers.
public class TargetSelectionDataProvider : IDataProvider
{
    public const string NAME = "TargetSelectionProvider";

    private SpaceObject mainTarget;
    private readonly HashSet<ISpaceEntity> multiTargets = new HashSet<ISpaceEntity>();
    private readonly HashSet<ISpaceEntity> waypoints = new HashSet<ISpaceEntity>();

    public void Register(Facade<Message> owner)
    {
        owner.AddDataProvider(NAME, this);
        // One action instance serves all three messages and chooses its work by message id.
        RequestAction action = new RequestAction(this);
        owner.RegisterAction(Message.SelectTargetRequest, action);
        owner.RegisterAction(Message.TargetWaypointStatusChangeRequest, action);
        owner.RegisterAction(Message.TargetDesignationChangeRequest, action);
    }

    public SpaceObject GetMainTarget()
    {
        return mainTarget;
    }

    public bool IsMainTarget(ISpaceEntity entity)
    {
        // The null check stops a null entity from matching when no main target is set.
        return entity != null && entity == mainTarget;
    }

    public bool IsMultiTarget(ISpaceEntity entity)
    {
        return entity != null && multiTargets.Contains(entity);
    }

    public bool IsWaypoint(ISpaceEntity entity)
    {
        return entity != null && waypoints.Contains(entity);
    }

    public void SetMainTarget(SpaceObject target)
    {
        // Selecting the current target again returns early, so nothing is sent to the server and
        // no change message goes out.
        if (target == mainTarget)
        {
            return;
        }
        SpaceObject oldTarget = mainTarget;
        mainTarget = target;
        // Clearing the target is sent to the server as object id 0.
        GameProtocol.GetProtocol().SetTarget(target != null ? target.ObjectID : 0);
        FacadeFactory.GetInstance().SendMessage(Message.SelectedTargetChanged, Tuple.New<ISpaceEntity, ISpaceEntity>(oldTarget, target));
    }

    public void SetMultiTarget(ISpaceEntity entity, bool isMultiTarget)
    {
        if (isMultiTarget)
        {
            // HashSet ignores a second add and a remove of an absent entity, and neither sends a
            // message.
            multiTargets.Add(entity);
        }
        else
        {
            multiTargets.Remove(entity);
        }
    }

    public void SetWaypoint(ISpaceEntity entity, bool isWaypoint)
    {
        // Add and Remove report whether the set changed; marking an entity that is already a
        // waypoint gives false and no message.
        bool changed = isWaypoint ? waypoints.Add(entity) : waypoints.Remove(entity);
        if (changed)
        {
            FacadeFactory.GetInstance().SendMessage(Message.TargetWaypointStatusChanged, new KeyValuePair<ISpaceEntity, bool>(entity, isWaypoint));
        }
    }

    private class RequestAction : Action<Message>
    {
        private readonly TargetSelectionDataProvider provider;

        public RequestAction(TargetSelectionDataProvider provider)
        {
            this.provider = provider;
        }

        public override void Execute(IMessage<Message> message)
        {
            switch (message.Id)
            {
                case Message.SelectTargetRequest:
                    // Data that is not a SpaceObject becomes null through the as cast, which
                    // clears the main target.
                    provider.SetMainTarget(message.Data as SpaceObject);
                    break;
                case Message.TargetWaypointStatusChangeRequest:
                    // The unboxing cast throws if the data is not exactly this pair type.
                    KeyValuePair<ISpaceEntity, bool> waypoint = (KeyValuePair<ISpaceEntity, bool>)message.Data;
                    provider.SetWaypoint(waypoint.Key, waypoint.Value);
                    break;
                case Message.TargetDesignationChangeRequest:
                    // Designation is the object's own marked state; the request only tells the views.
                    OwnerFacade.SendMessage(Message.TargetDesignationChanged, message.Data);
                    break;
            }
        }
    }
}
