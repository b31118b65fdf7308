using UnityEngine;

// Takes the game server's place in the flight test scene: the ship controls' steering sets the
// course, and each tick moves the frame along it.
public class FlightSimGameProtocolEmulator : GameProtocol
{
    // What FlightSimDebugSelection lets the tester change while flying.
    public class Options
    {
        public float Speed = 40f;

        public float StrafeSpeed = 20f;

        // Degrees per second at full deflection.
        public float TurnSpeed = 90f;
    }

    private Vector3 angularSpeed;

    private Vector2 strafe;

    private bool started;

    private double lastTickTime;

    public Options MovementOptions { get; private set; }

    public MovementFrame MovementFrame { get; private set; }

    public FlightSimGameProtocolEmulator()
    {
        MovementOptions = new Options();
        MovementFrame = new MovementFrame(Vector3.zero, Quaternion.identity, Vector3.zero, Vector3.zero);
    }

    public override void TurnByPitchYawStrikes(Vector3 pitchYawRollFactor, Vector2 strafeDirection, float strafeMagnitude)
    {
        angularSpeed = pitchYawRollFactor * MovementOptions.TurnSpeed;
        strafe = strafeDirection * (strafeMagnitude * MovementOptions.StrafeSpeed);
    }

    public void UpdateMovementFrame(Tick tick)
    {
        float elapsed = started ? (float)(tick.Time - lastTickTime) : 0f;
        started = true;
        lastTickTime = tick.Time;
        MovementFrame moved = MovementFrame.GetFutureFrame(elapsed);
        Vector3 velocity = moved.rotation * new Vector3(strafe.x, strafe.y, MovementOptions.Speed);
        MovementFrame = new MovementFrame(moved.position, moved.rotation, velocity, angularSpeed);
    }
}
