using UnityEngine;

// An atlas played as an animation: the playback position 0..1 runs through the frames in order.
public class AtlasAnimation : TextureAtlas
{
    private float playbackPosition;

    public AtlasAnimation(Texture2D texture, uint columns, uint rows)
        : base(texture, columns, rows)
    {
    }

    public float PlaybackPosition
    {
        get { return playbackPosition; }
        set { playbackPosition = Mathf.Clamp01(value); }
    }

    public Rect FrameRect
    {
        get
        {
            uint frame = (uint)Mathf.Min(Mathf.FloorToInt(playbackPosition * FrameCount), FrameCount - 1);
            return GetFrameRectByIndex(frame);
        }
    }
}
