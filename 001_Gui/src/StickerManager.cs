/*
 * Applies one sticker texture to every decal spot found on a ship model. It looks the texture up
 * from a binding's sticker ID and the faction given at construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickerManager
{
    private List<DecalSpot> stickerSpots;
    private Faction faction;

    public StickerManager(IEnumerable<DecalSpot> stickerSpots, Faction faction)
    {
        this.faction = faction;
        // The spots are copied into its own list, so later changes to the caller's collection
        // don't affect it.
        this.stickerSpots = new List<DecalSpot>(stickerSpots);
    }

    public void ApplyTextureAll(Texture2D texture)
    {
        foreach (var spot in stickerSpots)
            spot.Texture = texture;
    }

    public void ApplyBindingAll(StickerBinding binding)
    {
        Texture2D texture = StaticCards.Instance.Stickers.GetTexture(binding.StickerID, faction);
        ApplyTextureAll(texture);
    }
}
