/*
 * A panel that shows the animation frame chosen by Progress, which is clamped to 0..1. The panel
 * is one atlas cell in size: a 512-pixel-wide texture with width 8 gives a 64-pixel-wide panel.
 */
using UnityEngine;

public class GUICountdownNew : GUIPanel
{
	private AtlasAnimation animation;
    
    private float progress;

    public GUICountdownNew(Texture2D texture, uint width, uint height)
	{
        animation = new AtlasAnimation(texture, width, height);

        this.root.Width = texture.width / (float)width;
        this.root.Height = texture.height / (float)height;

        Progress = 0.0f;
        Name = "countdown";
		IsRendered = true;
	}

	public override void Draw()
	{
        base.Draw();
		if (Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(root.AbsRect, this.animation.Texture, this.animation.FrameRect, 0, 0, 0, 0);
		}
	}

    public float Progress
    {
        get
        {
            // The getter returns the animation's playback position, not the stored progress field.
            return this.animation.PlaybackPosition;
        }
        set
        {
            this.progress = Mathf.Clamp01(value);
            this.animation.PlaybackPosition = this.progress;
        }
    }
}
