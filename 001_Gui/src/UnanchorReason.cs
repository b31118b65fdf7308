// Why the player's ship was released from the ship it was anchored to (one byte).
public enum UnanchorReason : byte
{
    Timeout = 0,
    Killed = 1,
}
