// The server's answer to picking up or dropping off cargo (one byte).
public enum CargoInteractionResult : byte
{
    Success = 0,
    Wait = 1,
    Pickup = 2,
    Dropoff = 3,
}
