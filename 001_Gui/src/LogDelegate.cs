/// <summary>
/// A callback that takes one message object to log.
/// </summary>
public delegate void LogDelegate(object message);
