/// <summary>
/// Question pop-up with OK and Cancel actions and an optional auto-close countdown; the
/// NGUI and uGUI versions supply the texts' widgets.
/// </summary>
public abstract class DialogBoxUi : MessageBoxBase
{
    /// <summary>
    /// The title arrives already parsed and upper-cased by SetContent.
    /// </summary>
    protected abstract void SetTitleText( string text );
    protected abstract void SetTimerText( string text );
    protected abstract void SetCancelButtonText( string text );
    public abstract void ShowTimer( bool show );

    /// <summary>
    /// The timer text starts hidden; in this class only ShowTimer makes it visible again.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ShowTimer( false );
    }

    public void ShowTimer()
    {
        ShowTimer( true );
    }

    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText )
    {
        SetContent( onPressed, titleText, mainText, 0 );
    }

    /// <summary>
    /// Uses the shared OK and Cancel text keys. A timeToLive of 0 is what the shorter overloads
    /// pass on.
    /// </summary>
    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText, uint timeToLive )
    {
        SetContent( onPressed, titleText, mainText, "%$bgo.common.ok%", "%$bgo.common.cancel%", timeToLive );
    }

    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText, string okButtonText, string cancelButtonText )
    {
        SetContent( onPressed, titleText, mainText, okButtonText, cancelButtonText, 0 );
    }

    /// <summary>
    /// Every other overload ends up here. Each text goes through Gui.Tools.ParseMessage before it
    /// is shown, and only the title is upper-cased after that.
    /// </summary>
    public void SetContent( OnMessageBoxClose onPressed, string titleText, string mainText, string okButtonText, string cancelButtonText, uint timeToLive )
    {
        AddOnClosedAction( onPressed );

        SetTitleText( Gui.Tools.ParseMessage( titleText ).ToUpper() );
        SetOkButtonText( Gui.Tools.ParseMessage( okButtonText ) );
        SetCancelButtonText( Gui.Tools.ParseMessage( cancelButtonText ) );

        SetMainText( Gui.Tools.ParseMessage( mainText ) );
        SetTimeToLive( timeToLive );
    }

    /// <summary>
    /// The remaining time goes to the timer widget, not to the main text.
    /// </summary>
    protected override void OnTimeLeftUpdated( string mainText )
    {
        SetTimerText( mainText );
    }
}
