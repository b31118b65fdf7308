/*
 * GuiFadingImagePanel registers itself as a dialog as soon as it is built, and Close removes it.
 * GuiFadingImage is a clickable image whose overlay alpha pulses on every Draw. The overlay keeps
 * its existing RGB, or white if it has none, and any overlap drawable is drawn on top of the
 * image.
 */
using UnityEngine;
using Gui;
using Gui.Tooltips;

public class GuiFadingImagePanel : GuiPanel 
{
    public GuiFadingImagePanel(Vector2 size, Vector2 position) : base(size, position)
    {
        Game.RegisterDialog(this, true);
    }
    
    public void Close()
    {
        Game.UnregisterDialog(this);
    }
}

public class GuiFadingImage : GuiImage
{
	const float mc_maxFrame = 20f;
	float curFrame, curAlpha;
	IDrawable overlapDrawable;
    public GuiFadingImage(Texture2D texture,  GuiAdvancedTooltipBase tooltip, Gui.AnonymousDelegate handler, float speed = 5f, IDrawable overlapDrawable = null) : base(texture)
    {
		this.speed = speed;
        ToolTip = tooltip;
        OnClick = handler;
		this.overlapDrawable = overlapDrawable;
    }

	float EaseFunction(float x)
	{
		return Mathf.Sin(x * 2.0f * Mathf.PI);
	}
	
	void EaseInOut()
	{
		// curFrame advances by speed times the frame time and wraps at 20, so one pulse lasts
		// 20/speed seconds; with the default 5, that is 4 seconds.
		curFrame = (curFrame + speed * Time.deltaTime) % mc_maxFrame;
		// Alpha is sin(2π·frame/20). It peaks at 1 at frame 5 and returns to 0 at frame 10, and
		// frames 10 to 20 produce negative values.
		curAlpha = EaseFunction(curFrame / mc_maxFrame);
		var color = OverlayColor ?? new Color(1,1,1,1);
		OverlayColor = new Color((float)color.r, (float)color.g, (float)color.b, curAlpha);
	}
	float speed = 5.0f;
	
	public override void Draw ()
	{
		EaseInOut();
		base.Draw ();
		if(overlapDrawable != null)
			overlapDrawable.Draw();
	}
	
}
