using UnityEngine;

/// <summary>
/// For objects that stay where they were placed: every tick has the object's own frame at rest.
/// </summary>
public class StaticMovementController : IMovementController
{
    private readonly SpaceObject spaceObject;

    public StaticMovementController(SpaceObject spaceObject)
    {
        this.spaceObject = spaceObject;
    }

    public float CurrentSpeed
    {
        get { return 0f; }
    }

    public Vector3 CurrentStrafingSpeed
    {
        get { return Vector3.zero; }
    }

    public float MarchSpeed
    {
        get { return 0f; }
    }

    public Gear Gear
    {
        get { return Gear.None; }
    }

    public void AddManeuver(Maneuver maneuver, Tick tick, MovementFrame frame)
    {
    }

    public MovementFrame GetTickFrame(Tick tick)
    {
        return new MovementFrame(spaceObject.Position, spaceObject.Rotation, Vector3.zero, Vector3.zero);
    }

    public void Move(double time)
    {
    }
}
