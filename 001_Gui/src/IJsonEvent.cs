/// <summary>
/// Hook invoked through AfterSerialize once the object has been serialized.
/// </summary>
public interface IJsonEvent
{
    void AfterSerialize();
}
