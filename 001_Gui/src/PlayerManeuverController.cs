/// <summary>
/// The player's ship's controller; it also tells the cameras how far apart its moves are.
/// </summary>
public class PlayerManeuverController : ManeuverController, IPlayerMovementController
{
    private double lastMoveTime = -1;

    public PlayerManeuverController(PlayerShip playerShip, MovementCard card) : base(playerShip, card)
    {
    }

    public double MovementUpdateDeltaTime { get; set; }

    public override void Move(double time)
    {
        if (lastMoveTime >= 0)
        {
            MovementUpdateDeltaTime = time - lastMoveTime;
        }
        lastMoveTime = time;
        base.Move(time);
    }
}
