// A sticker put on one of a ship's sticker spots (by the spot's object point hash).
public class StickerBinding : IProtocolRead, IProtocolWrite
{
    public ushort ObjectPointHash { get; set; }
    public uint StickerID { get; set; }

    public void Read(BgoProtocolReader r)
    {
        ObjectPointHash = r.ReadUInt16();
        StickerID = r.ReadUInt32();
    }

    public void Write(BgoProtocolWriter w)
    {
        w.Write(ObjectPointHash);
        w.Write(StickerID);
    }
}
