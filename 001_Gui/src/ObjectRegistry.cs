using System;
using System.Collections.Generic;

// The space objects of the sector by their ids; loaded and removed objects are announced to the
// views (EntityLoaded, EntityRemoved). Maneuvers that arrive for an object the registry does not
// know yet, or whose movement is not set up yet, wait and are handed over on the next tick.
public class ObjectRegistry
{
    private class PendingManeuver
    {
        public Maneuver Maneuver;
        public Tick Tick;
        public MovementFrame Frame;
    }

    private readonly Dictionary<uint, SpaceObject> objects = new Dictionary<uint, SpaceObject>();
    private readonly Dictionary<uint, List<PendingManeuver>> pending = new Dictionary<uint, List<PendingManeuver>>();

    public event Action<SpaceObject, SpaceObjectEvent> OnChanged;

    public SpaceObject Get(uint objectID)
    {
        SpaceObject spaceObject;
        objects.TryGetValue(objectID, out spaceObject);
        return spaceObject;
    }

    // Copies, so callers may add or remove objects while they walk the list.
    public List<SpaceObject> GetAll()
    {
        return new List<SpaceObject>(objects.Values);
    }

    public List<SpaceObject> GetAllLoaded()
    {
        return GetLoaded<SpaceObject>();
    }

    public List<T> GetLoaded<T>() where T : SpaceObject
    {
        var loaded = new List<T>();
        foreach (SpaceObject spaceObject in objects.Values)
        {
            T typed = spaceObject as T;
            if (typed != null && spaceObject.IsLoaded)
            {
                loaded.Add(typed);
            }
        }
        return loaded;
    }

    // Reads the object's description from the reply; an object already known is read again.
    public SpaceObject CreateSpaceObject(uint objectID, BgoProtocolReader r)
    {
        SpaceObject spaceObject = Get(objectID);
        if (spaceObject == null)
        {
            spaceObject = SectorFactory.CreateSpaceObject(objectID);
            objects.Add(objectID, spaceObject);
        }
        spaceObject.Read(r);
        spaceObject.OnRead();
        return spaceObject;
    }

    public void ObjectLoaded(SpaceObject spaceObject)
    {
        Notify(spaceObject, SpaceObjectEvent.Loaded);
        FacadeFactory.GetInstance().SendMessage(Message.EntityLoaded, spaceObject);
    }

    public void UpdateState(SpaceObjectState state)
    {
        SpaceObject spaceObject = Get(state.ObjectId);
        if (spaceObject != null)
        {
            spaceObject.UpdateState(state);
        }
    }

    public void AddManeuver(uint objectID, Maneuver maneuver, Tick tick, MovementFrame frame)
    {
        SpaceObject spaceObject = Get(objectID);
        if (spaceObject != null && spaceObject.MovementControllerNoChecks != null)
        {
            spaceObject.MovementControllerNoChecks.AddManeuver(maneuver, tick, frame);
            return;
        }
        List<PendingManeuver> waiting;
        if (!pending.TryGetValue(objectID, out waiting))
        {
            waiting = new List<PendingManeuver>();
            pending.Add(objectID, waiting);
        }
        waiting.Add(new PendingManeuver { Maneuver = maneuver, Tick = tick, Frame = frame });
    }

    // Called once per new tick: hands waiting maneuvers, in arrival order, to the objects that can
    // take them now.
    public void Advance()
    {
        foreach (uint objectID in new List<uint>(pending.Keys))
        {
            SpaceObject spaceObject = Get(objectID);
            if (spaceObject == null || spaceObject.MovementControllerNoChecks == null)
            {
                continue;
            }
            foreach (PendingManeuver waiting in pending[objectID])
            {
                spaceObject.MovementControllerNoChecks.AddManeuver(waiting.Maneuver, waiting.Tick, waiting.Frame);
            }
            pending.Remove(objectID);
        }
    }

    public void Remove(uint objectID, RemovingCause cause)
    {
        pending.Remove(objectID);
        SpaceObject spaceObject = Get(objectID);
        if (spaceObject == null)
        {
            return;
        }
        objects.Remove(objectID);
        spaceObject.Remove(cause);
        Notify(spaceObject, SpaceObjectEvent.Removed);
        FacadeFactory.GetInstance().SendMessage(Message.EntityRemoved, spaceObject);
    }

    public void Clear()
    {
        objects.Clear();
        pending.Clear();
    }

    private void Notify(SpaceObject spaceObject, SpaceObjectEvent notification)
    {
        if (OnChanged != null)
        {
            OnChanged(spaceObject, notification);
        }
    }
}
