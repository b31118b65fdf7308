using System.Collections.Generic;

// The player's selection: one main target, the targets of multi-target abilities and the waypoints.
// Registered on the facade as "TargetSelectionProvider".
public class TargetSelectionDataProvider : IDataProvider
{
    public const string NAME = "TargetSelectionProvider";

    private SpaceObject mainTarget;
    private readonly HashSet<ISpaceEntity> multiTargets = new HashSet<ISpaceEntity>();
    private readonly HashSet<ISpaceEntity> waypoints = new HashSet<ISpaceEntity>();

    public SpaceObject GetMainTarget()
    {
        return mainTarget;
    }

    public bool IsMainTarget(ISpaceEntity entity)
    {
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
        if (target == mainTarget)
        {
            return;
        }
        SpaceObject oldTarget = mainTarget;
        mainTarget = target;
        GameProtocol.GetProtocol().SetTarget(target != null ? target.ObjectID : 0);
        FacadeFactory.GetInstance().SendMessage(Message.SelectedTargetChanged, Tuple.New<ISpaceEntity, ISpaceEntity>(oldTarget, target));
    }

    public void SetMultiTarget(ISpaceEntity entity, bool isMultiTarget)
    {
        if (isMultiTarget)
        {
            multiTargets.Add(entity);
        }
        else
        {
            multiTargets.Remove(entity);
        }
    }

    public void SetWaypoint(ISpaceEntity entity, bool isWaypoint)
    {
        bool changed = isWaypoint ? waypoints.Add(entity) : waypoints.Remove(entity);
        if (changed)
        {
            FacadeFactory.GetInstance().SendMessage(Message.TargetWaypointStatusChanged, new KeyValuePair<ISpaceEntity, bool>(entity, isWaypoint));
        }
    }
}
