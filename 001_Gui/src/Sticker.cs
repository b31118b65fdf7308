// A sticker a faction can put on its ships: its id and the resource path of its texture. The
// empty sticker (no texture) takes a sticker off.
public class Sticker : IProtocolRead
{
    public uint ID { get; private set; }

    public string Texture { get; private set; }

    public bool IsEmpty
    {
        get { return string.IsNullOrEmpty(Texture); }
    }

    public void Read(BgoProtocolReader r)
    {
        ID = r.ReadUInt32();
        Texture = r.ReadString();
    }
}
