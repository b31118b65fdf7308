/*
 * Holds a card's display data as read from the server and turns its texture paths into textures on
 * demand. Each texture property calls ResourceLoader on every read, and an empty path yields null.
 * SetGuiImage prefers the icon texture over the atlas frame chosen by GUIAtlasTexturePath and
 * FrameIndex.
 */
using System;
using Gui;
using UnityEngine;

public class GUICard : Card
{
    public string Key = string.Empty;
    public string Name = string.Empty;
    public string Description = string.Empty;
    public string ShortDescription = string.Empty;
    public byte Level;
    public ushort FrameIndex;
    public string GUIAtlasTexturePath = string.Empty;
    public string GUIIcon = string.Empty;
    public string GUITexturePath = string.Empty;
    public string GUIAvatarSlotTexturePath = string.Empty;

    public GUICard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public Texture2D GUIIconTexture
    {
        get { return LoadTexture(GUIIcon); }
    }

    public Texture2D GUITexture
    {
        get { return LoadTexture(GUITexturePath); }
    }

    public Texture2D GUIAvatarSlotTexture
    {
        get { return LoadTexture(GUIAvatarSlotTexturePath); }
    }

    private static Texture2D LoadTexture(string path)
    {
        // An empty or null path is skipped, so no load is attempted for a card without that
        // texture.
        return string.IsNullOrEmpty(path) ? null : ResourceLoader.Load<Texture2D>(path);
    }

    /// <summary>
    /// Shows the card's own icon when it has one, else its frame of the atlas; false when neither
    /// gives a texture.
    /// </summary>
    public bool SetGuiImage(ref GuiImage image, Vector2 elementSize)
    {
        Texture2D icon = GUIIconTexture;
        if (icon != null)
        {
            image.Texture = icon;
            // The whole icon is used, not a frame of it.
            image.SourceRect = new Rect(0f, 0f, 1f, 1f);
            return true;
        }
        // A new AtlasCache is built on each call from the element size.
        AtlasEntry entry = new AtlasCache(float2.FromV2(elementSize)).GetCachedEntryBy(GUIAtlasTexturePath, FrameIndex);
        if (entry == null || entry.Texture == null)
        {
            return false;
        }
        image.Texture = entry.Texture;
        image.SourceRect = entry.FrameRect;
        return true;
    }

    // Wire order: Key, Name, Description, ShortDescription, Level, FrameIndex, GUIAtlasTexturePath,
    // GUIIcon, GUITexturePath, GUIAvatarSlotTexturePath.
    public override void Read(BgoProtocolReader r)
    {
        // The fields must be read in exactly the order the message writes them, because a swapped
        // read would shift every field after it.
        Key = r.ReadString();
        Name = r.ReadString();
        Description = r.ReadString();
        ShortDescription = r.ReadString();
        Level = r.ReadByte();
        FrameIndex = r.ReadUInt16();
        GUIAtlasTexturePath = r.ReadString();
        GUIIcon = r.ReadString();
        GUITexturePath = r.ReadString();
        GUIAvatarSlotTexturePath = r.ReadString();
    }
}
