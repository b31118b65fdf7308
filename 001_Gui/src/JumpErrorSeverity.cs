// Sent as a byte; any severity but None cancels the running jump.
public enum JumpErrorSeverity : byte
{
    None = 0,
    Warning = 1,
    Error = 2
}
