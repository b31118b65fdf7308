using UnityEngine;

// One frame of an atlas: the texture and the frame's texture coordinates.
public class AtlasEntry
{
    private readonly Texture2D texture;
    private readonly Rect frameRect;

    public AtlasEntry(Texture2D texture, Rect frameRect)
    {
        this.texture = texture;
        this.frameRect = frameRect;
    }

    public Texture2D Texture
    {
        get { return texture; }
    }

    public Rect FrameRect
    {
        get { return frameRect; }
    }
}
