/*
 * Shows the current frame of an atlas animation chosen by Progress. The outer rect and the inner
 * rect are both sized to one atlas cell, with the inner rect as a child of the outer one. Scale
 * can then resize the drawn image and its offset without changing the element's own rect, and
 * RecalculateAbsCoords keeps both rects up to date.
 */
using UnityEngine;

public class GUICountdown : CustomGUIElement
{
	public AtlasAnimation inner;
	private SmartRect srInner = null;
	
	public GUICountdown(Texture2D texture, uint width, uint height)
	{
        Texture2D texture2D = texture;
        inner = new AtlasAnimation(texture2D, width, height);

		rect = new SmartRect(new Rect(0,0,inner.ElementSize.x, inner.ElementSize.y), float2.zero, null);
		srInner = new SmartRect(new Rect(0,0,inner.ElementSize.x, inner.ElementSize.y), float2.zero, rect);
		inner.PlaybackPosition = 0.0f;
	}

	public void Scale(float scaleFactor)
	{
		// Position and size are scaled together. For example, 0.5 halves both the inner offset and
		// the drawn size.
		srInner.Position *= scaleFactor;
		srInner.Size *= scaleFactor;
	}

	public override void Draw()
	{
		if (Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(srInner.AbsRect, inner.Texture, inner.FrameRect, 0, 0, 0, 0);
		}
	}

	public override void RecalculateAbsCoords()
	{
		base.RecalculateAbsCoords();
		srInner.RecalculateAbsCoords();
	}
	
	public virtual float Progress {
		set {
			this.inner.PlaybackPosition = value;
		}
	}	
}
