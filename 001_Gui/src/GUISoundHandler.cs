/// <summary>
/// Parameterless delegate type that returns nothing, used as a simple callback.
/// </summary>
public delegate void GUISoundHandler();
