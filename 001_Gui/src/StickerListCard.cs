using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stickers each faction can put on its ships.
/// </summary>
public class StickerListCard : Card
{
    private Dictionary<Faction, List<Sticker>> stickers = new Dictionary<Faction, List<Sticker>>();

    public StickerListCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public List<Sticker> GetStickers(Faction faction)
    {
        List<Sticker> list;
        return stickers.TryGetValue(faction, out list) ? list : new List<Sticker>();
    }

    public Texture2D GetTexture(uint stickerID, Faction faction)
    {
        Sticker sticker = GetStickers(faction).Find(s => s.ID == stickerID);
        return sticker != null && !sticker.IsEmpty ? ResourceLoader.Load<Texture2D>(sticker.Texture) : null;
    }

    // Wire order: a length, then per faction its number (byte) and its stickers as Sticker reads
    // them.
    public override void Read(BgoProtocolReader r)
    {
        stickers = new Dictionary<Faction, List<Sticker>>();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            Faction faction = (Faction)r.ReadByte();
            stickers[faction] = r.ReadDescList<Sticker>();
        }
    }
}
