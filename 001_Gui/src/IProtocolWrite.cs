/// <summary>
/// Writes itself to a BgoProtocolWriter; IContainerID builds on it.
/// </summary>
public interface IProtocolWrite
{
    void Write(BgoProtocolWriter w);
}
