/*
 * Panel that draws the current frame of an AtlasAnimation, tinted with a colour only when it is
 * built with one. While playing, Update derives Progress from Time.time, so the animation loops
 * once per second. Progress clamps to 0..1 and sets the animation's playback position.
 */
using UnityEngine;

using Gui;

public class GuiAnimationSimple : GuiPanel
{
	public GuiAnimationSimple(Texture2D texture, uint width, uint height)
		: this(texture, width, height, Color.white)
	{
		// The four-argument constructor sets colorOverride to true, so this reset is needed to
		// draw untinted.
		colorOverride = false;
	}

	public GuiAnimationSimple(Texture2D texture, uint width, uint height, Color color)
	{
		animation = new AtlasAnimation(texture, width, height);
		// Size is the texture divided by the given counts; for example, a 512-wide texture with
		// width 8 gives SizeX 64.
		SizeX = texture.width / (float)width;
		SizeY = texture.height / (float)height;
		this.color = color;
		Progress = 0;
		IsRendered = true;
		colorOverride = true;
	}

	public override void Draw()
	{
		base.Draw();

		if (Event.current.type == EventType.Repaint)
		{
			if (colorOverride)
				Graphics.DrawTexture(Rect, animation.Texture, animation.FrameRect, 0, 0, 0, 0, color);
			else
				Graphics.DrawTexture(Rect, animation.Texture, animation.FrameRect, 0, 0, 0, 0);
		}
	}

	public float Progress
	{
		set
		{
			progress = Mathf.Clamp01(value);
			animation.PlaybackPosition = progress;
		}
	}

	public void Start()
	{
		isAnimationPlaying = true;
	}

	public void Stop()
	{
		isAnimationPlaying = false;
		progress = 0;
	}

	public void Reset()
	{
		progress = 0;
	}

	public bool isPlaying
	{
		set
		{
			if (value == isAnimationPlaying)
				return;

			isAnimationPlaying = value;
			if (value)
				Start();
			else
				Stop();
		}
		get { return isAnimationPlaying; }
	}

	public override void Update()
	{
		base.Update();

		if (!isPlaying)
			return;

		float currentTime = Time.time;
		// prevTime restarts every full second, so Progress ramps from 0 to 1 and wraps; for
		// example, 0.4 s after a restart gives 0.4.
		if (currentTime - prevTime >= 1.0f)
			prevTime = currentTime;
		Progress = currentTime - prevTime;
	}

	private AtlasAnimation animation;
	private float progress;
	private bool isAnimationPlaying;
	private float prevTime;
	private Color color;
	private bool colorOverride;
}
