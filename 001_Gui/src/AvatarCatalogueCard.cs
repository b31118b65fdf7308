/*
 * Card that reads a UInt16 count and then that many AvatarIndex descriptors, building a fresh list
 * on every Read.
 */
using System.Collections.Generic;

public class AvatarCatalogueCard : Card {
    public List<AvatarIndex> AvatarIndexes;

    public AvatarCatalogueCard(uint cardGUID) : base(cardGUID) {
    }

    public override void Read(BgoProtocolReader r)
    {
        AvatarIndexes = new List<AvatarIndex>();
        ushort num = r.ReadUInt16();
        for (int i = 0; i < (int)num; i++)
        {
            this.AvatarIndexes.Add(r.ReadDesc<AvatarIndex>());
        }
    }
}
