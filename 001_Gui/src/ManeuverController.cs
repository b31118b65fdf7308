using UnityEngine;

/// <summary>
/// Follows the latest maneuver the server sent for a ship: from the frame at the maneuver's tick
/// (sent along, or else where the previous maneuver had brought the ship by then) the ship's frame
/// at any sector time is the maneuver's course from there.
/// </summary>
public class ManeuverController : IMovementController
{
    private readonly SpaceObject spaceObject;
    private Maneuver maneuver;
    private Tick startTick;
    private MovementFrame startFrame = MovementFrame.Invalid;
    private MovementFrame currentFrame = MovementFrame.Invalid;

    public ManeuverController(SpaceObject spaceObject, MovementCard card)
    {
        this.spaceObject = spaceObject;
    }

    public float CurrentSpeed
    {
        get { return currentFrame.valid ? currentFrame.linearSpeed.magnitude : 0f; }
    }

    public Vector3 CurrentStrafingSpeed
    {
        get
        {
            Vector3 local = LocalVelocity();
            local.z = 0f;
            return local;
        }
    }

    // The speed along the nose.
    public float MarchSpeed
    {
        get { return LocalVelocity().z; }
    }

    public Gear Gear
    {
        get { return CurrentSpeed > 0f ? maneuver.Gear : Gear.None; }
    }

    public void AddManeuver(Maneuver maneuver, Tick tick, MovementFrame frame)
    {
        startFrame = frame != null && frame.valid ? frame : GetTickFrame(tick);
        startTick = tick;
        this.maneuver = maneuver;
    }

    public MovementFrame GetTickFrame(Tick tick)
    {
        return FrameAt(tick.Time);
    }

    public virtual void Move(double time)
    {
        MovementFrame frame = FrameAt(time);
        if (!frame.valid)
        {
            return;
        }
        currentFrame = frame;
        spaceObject.Position = frame.position;
        spaceObject.Rotation = frame.rotation;
    }

    private MovementFrame FrameAt(double time)
    {
        if (maneuver == null)
        {
            return new MovementFrame(spaceObject.Position, spaceObject.Rotation, Vector3.zero, Vector3.zero);
        }
        return maneuver.NextFrame(startFrame, (float)(time - startTick.Time));
    }

    private Vector3 LocalVelocity()
    {
        if (!currentFrame.valid)
        {
            return Vector3.zero;
        }
        return Quaternion.Inverse(currentFrame.rotation) * currentFrame.linearSpeed;
    }
}
