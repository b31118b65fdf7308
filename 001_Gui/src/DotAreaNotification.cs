/*
 * Shows a localized warning panel, loaded from a prefab path, centred horizontally near the bottom
 * of the screen. It hides itself about 1.5 seconds after each Show call. The constructor fills the
 * three labels and leaves the panel hidden. Show places the panel and sets a deadline, and Update
 * turns rendering off once that time has passed.
 */
using Gui;
using UnityEngine;

public class DotAreaNotification: GuiPanel
{
    private GUIImage backgroundPicture;
    private GuiLabel Headline;
    private GuiLabel Subtitle;
    private GuiLabel Warning;
    private float activationTime;
    private float interval = 1.5f;
    
	public DotAreaNotification()
		: base("GUI/MessageBox/dotarea_warning")
	{
        MouseTransparent = true;

        Headline = new GuiLabel(this.Find<GuiLabel>("m_Headline"));
        Headline.Text = BsgoLocalization.Get("bgo.Dot_Area_Warning.1.headline");
        Subtitle = new GuiLabel(this.Find<GuiLabel>("m_Subtitle"));
        Subtitle.Text = BsgoLocalization.Get("bgo.Dot_Area_Warning.1.subtitle");
        Warning = new GuiLabel(this.Find<GuiLabel>("m_Warning"));
        Warning.Text = BsgoLocalization.Get("bgo.Dot_Area_Warning.1.warning");

        Headline.LocalizeElement();
        Subtitle.LocalizeElement();
        Warning.LocalizeElement();
        UnityEngine.Debug.LogError("GET FROM LOCALIZATION == "+BsgoLocalization.Get("bgo.Dot_Area_Warning.1.headline"));
        
        IsRendered = false;
	}

    public void Show()
    {
        // Centred horizontally, with the bottom edge 230 pixels above the bottom of the screen.
        // The position is recomputed on every call.
        Position = new Vector2(Screen.width/2 - Size.x/2, Screen.height - Size.y - 230);
        // Calling Show again while the panel is visible moves the deadline forward, so the panel
        // stays up for 1.5 s after the latest call.
        activationTime = Time.time+interval;
        IsRendered = true;
    }

	public override void Update()
	{
		if (Time.time > activationTime) {
		    IsRendered = false;
		}
		base.Update();
	}

}
