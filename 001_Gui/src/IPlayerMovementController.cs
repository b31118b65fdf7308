public interface IPlayerMovementController : IMovementController
{
    // Seconds between the last two moves, for the cameras that follow the player.
    double MovementUpdateDeltaTime { get; set; }
}
