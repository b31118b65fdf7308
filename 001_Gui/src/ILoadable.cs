/// <summary>
/// Exposes a Flag that tells whether the object has finished loading.
/// </summary>
public interface ILoadable
{
    Flag IsLoaded { get; }
}
