/// <summary>
/// A log callback that takes a message and the Unity object it concerns.
/// </summary>
public delegate void LogDelegateContext(object message, UnityEngine.Object context);
