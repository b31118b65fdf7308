/// <summary>
/// Parameterless callback that returns a value of type T when called.
/// </summary>
public delegate T GetterDelegate<T>();
