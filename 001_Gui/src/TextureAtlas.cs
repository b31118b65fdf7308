using UnityEngine;

// A texture cut into a grid of equal frames, numbered row by row from the top left.
public class TextureAtlas
{
    private readonly Texture2D texture;
    private readonly uint columns;
    private readonly uint rows;

    public TextureAtlas(Texture2D texture, uint columns, uint rows)
    {
        this.texture = texture;
        this.columns = columns;
        this.rows = rows;
    }

    public Texture2D Texture
    {
        get { return texture; }
    }

    public uint FrameCount
    {
        get { return columns * rows; }
    }

    public float2 ElementSize
    {
        get { return new float2((float)texture.width / columns, (float)texture.height / rows); }
    }

    // Texture coordinates of a frame; their origin is the bottom left, so the first row is on top.
    public Rect GetFrameRectByIndex(uint index)
    {
        uint row = index / columns;
        uint column = index % columns;
        return new Rect((float)column / columns, 1f - (float)(row + 1) / rows, 1f / columns, 1f / rows);
    }
}
