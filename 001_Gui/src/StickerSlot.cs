/*
 * A decal list row that shows a sticker's texture and passes that sticker to the callback given by
 * the window when chosen.
 */
using UnityEngine;
using Gui;

internal class StickerSlot : ShipCustomizationSlot
{
    private readonly Sticker sticker;
    private readonly System.Action<Sticker> updateSticker;

    public StickerSlot(Sticker sticker, System.Action<Sticker> updateSticker)
    {
        this.updateSticker = updateSticker;

        // An empty sticker shows no texture, so no resource load is made for it.
        Texture2D stickerTexture = sticker.IsEmpty ? null : (Texture2D)ResourceLoader.Load(sticker.Texture);
        this.sticker = sticker;
        GuiImage img = new GuiImage(stickerTexture);
        img.PositionX += 30f;
        img.Size = new Vector2(40f, 40f);
        AddChild(img);
    }

    /// <summary>
    /// A null callback makes choosing the row do nothing.
    /// </summary>
    public override void OnSelected()
    {
        if (updateSticker != null)
            updateSticker(sticker);
    }
}
