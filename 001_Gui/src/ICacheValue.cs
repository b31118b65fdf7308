/// <summary>
/// Implemented by values that are handed a key of type T.
/// </summary>
public interface ICacheValue<T>
{
    void SetKey(T key);
}
