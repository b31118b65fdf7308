// Sent as a byte; the lower-cased name is the key of the notification text.
public enum JumpErrorReason : byte
{
    Queued = 1,
    Substitute = 2
}
