/*
 * A card holding a title's name, read as one string; the name is empty until Read runs.
 */
using System;

public class TitleCard : Card
{
    public string Name = string.Empty;

    public TitleCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public override void Read(BgoProtocolReader r)
    {
        Name = r.ReadString();
    }
}
