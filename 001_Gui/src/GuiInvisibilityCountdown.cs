/*
 * Shows a click-through banner that counts down ten seconds of server time after entering a
 * sector. The end time is fixed at construction, each Update recomputes the remaining time, and
 * the panel stays registered until something calls Stop.
 */
using UnityEngine;
using Gui;

public class GuiInvisibilityCountdown : GuiPanel
{
    #region Constants

    const double TIME_IN_SECONDS = 10;

    #endregion

    #region Fields

    GuiLabel countdownDesc = new GuiLabel(Options.FontBGM_BT, 20);
    GuiLabel countdown = new GuiLabel(Options.FontBGM_BT, 40);

    System.DateTime invisibilityTime;

    #endregion

    #region Constructor

    public GuiInvisibilityCountdown()
    {
        Align = Align.UpCenter;
        Position = new Vector2(0f, 200f);
        MouseTransparent = true;
        
        countdownDesc.Alignment = TextAnchor.UpperCenter;

        AddChild(countdownDesc, Align.UpCenter, new Vector2(0f, -50f));
        countdownDesc.Text = BsgoLocalization.Get("%$bgo.misc.enter_sector_msg%", TIME_IN_SECONDS);
        
        countdown.Alignment = TextAnchor.UpperCenter;
        
        AddChild(countdown, Align.UpCenter);

        // Server time is used for both the end point and each update, so the countdown stays
        // unaffected by the local clock.
        invisibilityTime = Game.TimeSync.ServerDateTime.AddSeconds(TIME_IN_SECONDS);
        
        handleMouseInput = false;
    }

    #endregion

    #region Methods
    
    public override void Update()
    {
        base.Update();

        var t = invisibilityTime - Game.TimeSync.ServerDateTime;

        // Once the end time passes, the remaining time is held at zero instead of going negative.
        // The panel itself stays visible.
        countdown.Text = t <= System.TimeSpan.Zero ? Tools.FormatTime(System.TimeSpan.Zero) : Tools.FormatTime(t);
    }

    public static void Show()
    {
        Game.RegisterDialog(new GuiInvisibilityCountdown(), true);
    }

    /// <summary>
    /// Stop is the only way the banner is removed.
    /// </summary>
    public void Stop()
    {
        Game.UnregisterDialog(this);
    }

    #endregion
}
