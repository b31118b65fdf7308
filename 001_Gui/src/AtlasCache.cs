/*
 * Textures are loaded once per path, and a failed load is stored as well. Entries are keyed by
 * path and frame. Frames are counted row by row from the top-left of the texture. UnknownItem and
 * EmptyItem are loaded on first use and cover their whole texture.
 */
using System.Collections.Generic;
using UnityEngine;

// Icon atlases with frames of one size, loaded once per path; an entry is made once per path and
// frame, so entries can be compared by reference. A frame that isn't there gives UnknownItem.
public class AtlasCache
{
    private const string UnknownItemTexture = "GUI/Common/unknown_item";
    private const string EmptyItemTexture = "GUI/Common/empty_item";

    private readonly float2 elementSize;
    private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    private readonly Dictionary<string, AtlasEntry> entries = new Dictionary<string, AtlasEntry>();
    private AtlasEntry unknownItem;
    private AtlasEntry emptyItem;

    public AtlasCache(float2 elementSize)
    {
        this.elementSize = elementSize;
    }

    public float2 ElementSize
    {
        get { return elementSize; }
    }

    public AtlasEntry UnknownItem
    {
        get { return unknownItem ?? (unknownItem = new AtlasEntry(ResourceLoader.Load<Texture2D>(UnknownItemTexture), new Rect(0, 0, 1, 1))); }
    }

    public AtlasEntry EmptyItem
    {
        get { return emptyItem ?? (emptyItem = new AtlasEntry(ResourceLoader.Load<Texture2D>(EmptyItemTexture), new Rect(0, 0, 1, 1))); }
    }

    public AtlasEntry GetCachedEntryBy(string texturePath, int frameIndex)
    {
        // For example, path "GUI/icons" with frame 3 gives the key "GUI/icons#3".
        string key = texturePath + "#" + frameIndex;
        AtlasEntry entry;
        if (entries.TryGetValue(key, out entry))
        {
            return entry;
        }

        Texture2D texture;
        if (string.IsNullOrEmpty(texturePath))
        {
            // An empty or null path gets UnknownItem and nothing is cached for it.
            return UnknownItem;
        }
        if (!textures.TryGetValue(texturePath, out texture))
        {
            texture = ResourceLoader.Load<Texture2D>(texturePath);
            // A null texture is stored too, so the load is not retried. It gives zero columns and
            // rows and therefore UnknownItem.
            textures[texturePath] = texture;
        }

        int columns = texture != null ? (int)(texture.width / elementSize.x) : 0;
        int rows = texture != null ? (int)(texture.height / elementSize.y) : 0;
        // An out-of-range frame is not cached, so each such call checks it again.
        if (frameIndex < 0 || frameIndex >= columns * rows)
        {
            return UnknownItem;
        }

        int row = frameIndex / columns;
        int column = frameIndex % columns;
        float width = elementSize.x / texture.width;
        float height = elementSize.y / texture.height;
        // For example, with 64x64 elements in a 256x128 texture there are 4 columns and 2 rows.
        // Frame 5 is row 1, column 1, with width 0.25 and height 0.5, giving the rect (0.25, 0,
        // 0.25, 0.5). Texture y grows upward, so row 0 sits at the top.
        entry = new AtlasEntry(texture, new Rect(column * width, 1f - (row + 1) * height, width, height));
        entries.Add(key, entry);
        return entry;
    }
}
