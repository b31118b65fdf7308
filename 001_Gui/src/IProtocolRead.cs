/// <summary>
/// Fills itself from a BgoProtocolReader, the counterpart of IProtocolWrite.
/// </summary>
public interface IProtocolRead
{
    void Read(BgoProtocolReader r);
}
