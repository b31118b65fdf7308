using UnityEngine;

/// <summary>
/// Moves a space object along the courses the server sets (maneuvers starting at a tick).
/// </summary>
public interface IMovementController
{
    float CurrentSpeed { get; }

    // The velocity across the object's nose, in the object's own axes.
    Vector3 CurrentStrafingSpeed { get; }

    float MarchSpeed { get; }

    Gear Gear { get; }

    void AddManeuver(Maneuver maneuver, Tick tick, MovementFrame frame);

    MovementFrame GetTickFrame(Tick tick);

    void Move(double time);
}
