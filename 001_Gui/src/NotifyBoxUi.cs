/*
 * Single-button notification box. SetContent registers the close callback, sets the uppercased
 * title, the OK label and the body text after localisation parsing, and starts the optional
 * auto-close. The countdown reported by the base class is routed to the timer label.
 */
using System;

public abstract class NotifyBoxUi : MessageBoxBase
{
    protected abstract void SetTitleText( string text );
    protected abstract void SetTimerText( string text );
    public abstract void ShowTimer( bool show );

    protected override void Awake()
    {
        base.Awake();
        // The timer starts hidden and SetContent does not show it, so a caller that wants a
        // visible countdown has to call ShowTimer(true).
        ShowTimer( false );
    }

    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText, uint timeToLive )
    {
        SetContent( onPressed, titleText, mainText, "%$bgo.common.ok%", timeToLive );
    }

    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText, string okButtonText, uint timeToLive )
    {
        AddOnClosedAction( onPressed );

        SetTitleText( Gui.Tools.ParseMessage( titleText ).ToUpper() );
        SetOkButtonText( Gui.Tools.ParseMessage( okButtonText ) );

        SetMainText( Gui.Tools.ParseMessage( mainText ) );
        SetTimeToLive( timeToLive );
    }

    protected override void OnTimeLeftUpdated( string mainText )
    {
        SetTimerText( mainText );
    }
}
